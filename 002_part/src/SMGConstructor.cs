/*
 * Runs an interactive submachine-gun scene in Unity, turning touches (read through the mouse API)
 * and device shakes into slide pulls, trigger presses, reloads, zoom, view flips, settings changes
 * and tutorial hints. Update polls input every frame and sends each press to the Check methods,
 * which hit-test GUI textures or raycast colliders and then start coroutines such as Zoom, Reload,
 * ToggleSettings and ToggleOtherSide. Firing depends on shared fields: the slide must first be
 * pulled fully back (hammerSoundHasTriggered) before PrepFireGun fires, each shot runs through
 * FireGun, EjectShell and Flash, and ConstantFireTimer repeats shots while the same touch stays
 * down. ammo holds the clip count, and UpdateClip copies it onto the clip indicator after each
 * change. Slow motion lowers Time.timeScale, and most waits and lerps scale by slowMoFactor so
 * they keep their real-time speed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class SMGConstructor : MonoBehaviour
{

	/// <summary>
	/// Stays false until the first touch release. Until then Update ignores every press, release
	/// and drag, and that first release only sets this to true.
	/// </summary>
	public bool firstTouch;	
	private Vector3 fingerPos;
	
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject slide;
	public GameObject knife;
	public GameObject innerBarrel;
	public GameObject chamber;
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
	
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GUITexture knifeAttachedGUI;

	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	/// <summary>
	/// Current hint step, 1 to 3: step 1 shows the slide hint and the moving arrow, step 2 the
	/// trigger hint, and step 3 hides all three. TutorialStep updates it even while the tutorial is
	/// off, so the right step appears when the tutorial is switched on.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
	public GUITexture TutorialArrow;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	
	public bool arrowAnimating;
	/// <summary>
	/// Screen-space x that AnimateArrow eases the tutorial arrow toward. TutorialStep sets it for
	/// the front or back view.
	/// </summary>
	public float arrowDestination;
		
	public bool isFirstLoad = true;
	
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
    /// Rounds in the clip, 0 to 30. A round leaves it when the slide returns and chambers it, and
    /// each shot removes another.
    /// </summary>
    public int ammo = 30;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Goes up by one on every touch release. ConstantFireTimer keeps auto fire going only while
	/// this still equals currentTapReference, so any release ends the chain of shots.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	
	public UnityEngine.AudioClip gunShot;
	public UnityEngine.AudioClip silencedGunShot;
	public UnityEngine.AudioClip pullBack;
	public UnityEngine.AudioClip letGo;
	public UnityEngine.AudioClip emptyClick;
	public UnityEngine.AudioClip shellEmpty;
	public UnityEngine.AudioClip shellEmpty2;
	public UnityEngine.AudioClip shellEmpty3;
	public UnityEngine.AudioClip shellFull;
	public UnityEngine.AudioClip reload1;
	public UnityEngine.AudioClip reload2;
	public UnityEngine.AudioClip reload3;
	public UnityEngine.AudioClip menuSound1;
	public UnityEngine.AudioClip menuSound2;
		
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each release. A press inside that window does not refresh
	/// currentTapReference, so a quick re-tap fires at most once and does not restart auto fire.
	/// </summary>
	public bool autoFireHold;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	/// <summary>
	/// Set for the length of Reload and for one frame by ToggleSettings. While set, firing and
	/// opening settings are blocked.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// Whether a round sits in the chamber. The slide return sets it, and auto fire keeps shooting
	/// only while it stays true.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	public bool textureFiltered;
	public bool viewNormal = true;
    /// <summary>
    /// Z offset added to originalCameraPosition: 0 for the front view, 3.35 for the back view, and
    /// 1.72 midway through a flip.
    /// </summary>
    public float viewDifferentOffset;
	public float viewHeightJumpOffset;
    public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	/// <summary>
	/// 1 normally and 0.25 in slow motion, always set together with Time.timeScale.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes that FixedUpdate subtracts from the raw reading to
	/// detect shakes.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;

	public Vector3 originalCameraPosition;

	public SMGCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	
	/// <summary>
	/// Time of the last shake that was acted on, used for a 0.5 s cooldown.
	/// </summary>
	public float lastTime;
	
	public float topLockOffset;
	
	public bool slideOffsetCalc;
	/// <summary>
	/// World x where the finger first hit the slide collider during the current drag. SlideTouch
	/// measures the drag from this point.
	/// </summary>
	public float slideOffset;
	/// <summary>
	/// Slide x the finger asks for, which is slideReturnPosition plus the drag distance. Update
	/// compares it against the pull-back and return thresholds.
	/// </summary>
	public float slideCalc;
	public float slideReturnPosition;

	public bool triggerOffsetCalc;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;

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
	/// Pool index from 1 to 8, shared by EjectShell and EjectBullet. It picks which pooled shell or
	/// bullet object to animate next.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	
	public float animationFrameTime;

	/// <summary>
	/// Audio sources for gunshots, used round-robin by Flash so that back-to-back shots can
	/// overlap.
	/// </summary>
	public AudioSource [] soundMaker;
	public AudioSource [] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;
	
	/// <summary>
	/// True once the slide has been pulled fully back, which PrepFireGun requires before it will
	/// fire. A dry fire clears it, and so does letting the slide go before the full pull.
	/// </summary>
	public bool hammerSoundHasTriggered;

	/// <summary>
	/// When set, a shake or the reload button runs Bump instead of firing or reloading. With
	/// unlimited ammo, a shot while it is set leaves the chamber empty.
	/// </summary>
	public bool needsBump;

	/// <summary>
	/// Set when the finger lifts while the slide is held fully back. Bump then plays the
	/// BumpToplock animation instead of Bump.
	/// </summary>
	public bool topLock;

	public void Awake()
	{
		// Caches the helper script references in Awake so they exist before Start and before the
		// first Update.
		Main();
	}

	public void Main()
	{
		cameraControlScript = mainCamera.GetComponent<SMGCameraControl>();
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent<AnimatedTextureUV>();
		// Hidden until Flash turns it on for an unsilenced shot.
		newMuzzleFlash.active = false;
	}

	/// <summary>
	/// Ends the analytics session when the app is paused and starts a new one on resume, passing
	/// 120000 ms as the continue-session time before ending. The FlurryAndroid calls do nothing
	/// outside Android builds.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		else
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
	}

	public void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - ThompsonSMG", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Started as a coroutine because the slide's resting x is read only after a 0.2 s delay.
		StartCoroutine("cacheReturnPosition");
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
        // PlayerPrefs.GetFloat returns 0 for a key that was never saved, so only a stored -1 picks
        // the inverted thumbstick. Any other value falls back to the regular one.
        float pref = PlayerPrefs.GetFloat("thumbstickDirection");
        if (pref == -1f)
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
		
		// Time.timeScale is global and survives scene loads, so it is reset here together with
		// slowMoFactor.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// Records the slide's resting x after 0.2 s. Until then slideReturnPosition keeps its earlier
	/// value, and both SlideTouch and Update compare against it.
	/// </summary>
	public IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
	}

	public void FixedUpdate()
	{
		// Each step moves the filtered value 10% toward the raw reading. For example, if x jumps
		// from a steady 0 to 3, the filter becomes 0.3 and the delta below is 2.7.
		myAccelerometer1 = Input.acceleration.x*0.1f + myAccelerometer1*0.9f;
		myAccelerometer2 = Input.acceleration.y*0.1f + myAccelerometer2*0.9f;
		myAccelerometer3 = Input.acceleration.z*0.1f + myAccelerometer3*0.9f;
		
		var deltaX = (Input.acceleration.x - myAccelerometer1);
		var deltaY = (Input.acceleration.y - myAccelerometer2);
		var deltaZ = (Input.acceleration.z - myAccelerometer3);

		// Size of the sudden change on all three axes. A value of at least 2.2, more than 0.5 s
		// after the last handled shake, counts as a shake.
		var deltaAccel = Mathf.Sqrt(deltaX*deltaX + deltaY*deltaY + deltaZ*deltaZ);
		if(deltaAccel >= 2.2f && Time.time > lastTime + 0.5f)
		{
			// A pending bump takes the shake instead of a shot; otherwise the shake fires like the
			// fire button, provided nothing is busy or firing.
			if(!needsBump && !isFiring && !isBusy)
				FireFromButton();
			if(needsBump)
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time;
		}	
	}
	public void Update()
	{	
		// Eases the camera toward the target for the current view each frame. Time.deltaTime
		// shrinks with timeScale, so dividing the factor by slowMoFactor keeps the ease at the
		// same real-time speed in slow motion. When zoomed in, only z is eased and x and y stay
		// where they are.
		if(!zoomedIn)
		{
			if(!zoomedOut)
			{		
				if(mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset) && !silenced && !knifeActive)
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
			}
			else
			{
				if(mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
			}
		}
		else
		{
			if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				var posZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25/slowMoFactor);
				var cameraPosition = cameraTransform.position;
				cameraPosition.z = posZ;
				cameraTransform.position = cameraPosition;
			}
		}
		
		// The back key arrives as Escape. It restores normal time, stores the next scene name
		// under LoadLevel and loads the Loading scene.
		if(Input.GetKeyUp(KeyCode.Escape)){
			if(firstTouch){
				Time.timeScale = 1;
				PlayerPrefs.SetString("LoadLevel", "GunSelection4");
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			}
		}
		// Starts ToggleSettings directly, skipping the isBusy and open-menu checks in
		// CheckSettings, so this key can also close the menu.
		if(Input.GetKeyUp(KeyCode.Menu)){
			if(firstTouch){
				audio.PlayOneShot(menuSound1);
				StartCoroutine("ToggleSettings");
			}
		}
		if(userSliding == true)
		{
			// Pulled far enough back: past -0.06 the slide snaps to its stop at -0.066 and is
			// cocked once. hammerSoundHasTriggered keeps the block from running again on later
			// frames.
			if(slideCalc < -0.06f)
			{
				if(!hammerSoundHasTriggered)
				{
					var slidePosition = slide.transform.position;
					slidePosition.x = -0.066f;
					slide.transform.position = slidePosition;
					audio.PlayOneShot(pullBack);
					hammerSoundHasTriggered = true;
					if(ammo > 0)
						TutorialStep(2);
					else
						TutorialStep(3);
					// Pulling back with a round already chambered throws that live round out.
					if(chambered && !isFiring)
						StartCoroutine("EjectBullet");
				}
			}
			// Back within 0.01 of rest while cocked: chambers a round from the clip. For example,
			// 30 becomes 29 with chambered true, while an empty clip leaves the chamber empty.
			if(slideCalc > slideReturnPosition-0.01f)
			{
				if(hammerSoundHasTriggered)
				{
					hammerSoundHasTriggered = false;
					var slidePosition = slide.transform.position;
					slidePosition.x = slideReturnPosition;
					slide.transform.position = slidePosition;
					if(ammo > 0)
					{
						chambered = true;
						ammo -= 1;
						UpdateClip();
					}
					else
					{
						chambered = false;
					}
			 		audio.PlayOneShot(letGo);
					if(ammo > 0)
						TutorialStep(1);
					else
						TutorialStep(3);
				}
			}
		}
		
        //touch Start
        if (Input.GetMouseButtonDown(0))
        {
			// A press is routed by menu state: the gameplay controls, the accessories menu, or the
			// settings menu. Every check in a group runs for the same press, so overlapping
			// controls can each respond.
			if(firstTouch)
			{
	            // fingerPos is the screen point that every HitTest in the Check methods uses.
	            downX = (int)Input.mousePosition.x;
	            downY = (int)Input.mousePosition.y;
				fingerPos = Input.mousePosition;
				if(!isSettingsMenu)
				{
					CheckTutorial();
					CheckZoom();
					CheckSettings();
					CheckFireButton();
					CheckReloadButton();
					CheckColliders();
					CheckOtherSide();
				}
				else if(isAccessoriesMenu)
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
        }

        //touch end
        if (Input.GetMouseButtonUp(0))
        {		
			if(firstTouch)
			{
				// Bumping the counter stops any running auto-fire chain, and AutoFireHold opens
				// the 0.11 s re-tap window.
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine("AutoFireHold");
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
				if(!isSettingsMenu)
				{
					if(userSliding == true)
					{
						// Letting go at full pull locks the slide back. Otherwise the slide
						// springs home with a letGo sound scaled by how far it was pulled.
						if(hammerSoundHasTriggered)
						{
							topLock = true;
						}
						else
						{
							// Volume example: slideCalc -0.04 gives 0.04 / 0.08 = 0.5. Pulls of
							// 0.08 or more play at full volume.
							var volume = -slideCalc;
							volume = Mathf.Clamp(volume, 0, 0.08f);
							volume /= 0.08f;
							userSliding = false;
							audio.PlayOneShot(letGo, volume);
							topLock = false;
							topLockOffset = 0;
							hammerSoundHasTriggered = false;
							slideOffsetCalc = false;
							var slidePosition = slide.transform.position;
							slidePosition.x = slideReturnPosition;
							slide.transform.position = slidePosition;
						}
					}
					
					// Lifting the finger always releases the trigger state, whatever happened to
					// the slide.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
				}
			}
			else
				firstTouch = true;
        }

        //touch swipe
        if (Input.GetMouseButton(0))
        {
			// While a touch is held outside the menus, SlideTouch runs every frame so the slide
			// follows the finger.
			if(firstTouch)
			{
	            mouseX = (int)Input.mousePosition.x;
	            mouseY = (int)Input.mousePosition.y;
				if(!isSettingsMenu)
					SlideTouch();
			}
        }		
	}
	
	public void CheckZoom()
	{
		// The !zooming check stops a second Zoom from starting while the field-of-view animation
		// is still running.
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine("Zoom");
			cameraControlScript.SetNavigate(false);
		}
	}
	
	public void CheckBackToGunSelection()
	{
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection4");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// Toggles zoom by stepping the field of view one degree per wait. Zooming out runs 9 through
	/// 17 and then settles at 18.25; zooming in runs 18.2 down to 10.2 and then settles at 9.175.
	/// WaitForSeconds counts scaled time, so at slowMoFactor 0.25 each wait is 0.004 scaled
	/// seconds, which is still about 0.016 s of real time.
	/// </summary>
	public IEnumerator Zoom()
	{
		if(zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			if(!silenced && !knifeActive)
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			else
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.texture = zoomButtonInactiveGUI;
			for(int i = 9; i < 18; i++)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			if(isTutorialOn)
				ToggleTutorialObjects();
		
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			if(isTutorialOn)
				ToggleTutorialObjects();
            GUIZoomButton.texture = zoomButtonActiveGUI;
			for(float i = 18.2f; i > 10; i--)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f*slowMoFactor);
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
	
	/// <summary>
	/// Switches slow motion. It keeps timeScale, slowMoFactor, audio pitch, the camera and
	/// touch-pad speeds, and the shell frame time consistent with each other.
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
			slowMoGUI.texture = slowMo2DTexture;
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
	
	/// <summary>
	/// Switching unlimited ammo on also refills the clip to 30 and redraws the indicator.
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
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 30;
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
	/// Stores the choice under thumbstickDirection so that Start restores it on the next load.
	/// </summary>
	public void SetThumbstick()
	{
		if(regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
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
	
    /// <summary>
    /// Eases the camera back to originalCameraPosition over 31 steps, each waiting 0.016 s times
    /// slowMoFactor.
    /// </summary>
    public IEnumerator ReturnCamera()
    {
        for (int i = 1; i < 32; i++)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f*slowMoFactor);
        }
    }
    
    public void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos))
			StartCoroutine("ToggleOtherSide");
    }
	
	/// <summary>
	/// Flips between the front and back views in two stages. The camera first eases to the midway
	/// offset 1.72 while raised by 0.175; after 0.25 s of real time the gun models swap and the
	/// camera turns 180 degrees; then it eases on to the final offset. Update does the easing
	/// toward these offsets.
	/// </summary>
	public IEnumerator ToggleOtherSide(){

		if(viewNormal){
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			gunFront.active = false;
            gunBack.active = true;
			var angles = mainCamera.transform.localEulerAngles;
			angles.y = 180;
			mainCamera.transform.localEulerAngles = angles;
			if(isTutorialOn)
				TutorialStep(tutorialStep);
		    viewDifferentOffset = 3.35f;
			viewHeightJumpOffset = 0;
		}
		else{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);
			gunFront.active = true;
            gunBack.active = false;
			var angles = mainCamera.transform.localEulerAngles;
			angles.y = 0;
			mainCamera.transform.localEulerAngles = angles;
			if(isTutorialOn)
				TutorialStep(tutorialStep);
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
		}
	}
	
	public void CheckSettings()
    {
        // Only opens the menu. Closing goes through CheckCloseSettings or the Menu key.
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
			StartCoroutine("ToggleSettings");
    }
	
	/// <summary>
	/// Closes the accessories menu on its own if it is open, and otherwise opens or closes the
	/// settings menu and swaps the visible controls. isBusy is held for one frame so that
	/// CheckSettings cannot toggle again in the same frame.
	/// </summary>
	public IEnumerator ToggleSettings()
	{
		isBusy = true;
		if(isSettingsMenu)
		{
			if(isAccessoriesMenu)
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
			if(isTutorialOn)
				ToggleTutorialObjects();
		}
		yield return null;
		isBusy = false;
	}
	
	/// <summary>
	/// Any press outside the settings panel closes the menu, except a press on the select-gun
	/// button, which CheckBackToGunSelection handles instead.
	/// </summary>
	public void CheckCloseSettings()
    {
        if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
			StartCoroutine("ToggleSettings");
    }
	
	public void CheckTutorial()
	{
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
			ToggleTutorialObjects();
	}
	
	/// <summary>
	/// Turning the tutorial on also leaves slow motion and zooms out if zoomed in. Turning it off
	/// fades out only the hint graphics that are currently shown.
	/// </summary>
	public void ToggleTutorialObjects()
	{
		if(!isTutorialOn)
		{
			if(isSlowMo)
				SlowMo();

			isTutorialOn = true;
			tutorialText.enabled = true;
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			TutorialStep(tutorialStep);
			if(zoomedIn)
				StartCoroutine("Zoom");
		}
		else
		{
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			if(TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
			if(TutorialSlide.enabled)
				StartCoroutine(FadeOut(TutorialSlide));
		}
	}
	
	/// <summary>
	/// Eases the arrow toward arrowDestination roughly every 16 ms while step 1 is active and the
	/// tutorial is on. arrowAnimating stops TutorialStep from starting a second loop.
	/// </summary>
	public IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		var arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while(tutorialStep == 1 && isTutorialOn)
		{
			var arrowPosition = arrowTransform.position;
			arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	
	public void CheckFireButton()
	{
		if(GUIFireButton.guiTexture.HitTest (fingerPos))
		{
			// A new press outside the re-tap window ties auto fire to the current tap count. See
			// triggerTapReference.
			if(!autoFireHold)
				currentTapReference = triggerTapReference;
			triggerHeldDown = true;
			if(!isBusy && !isFiring)
				FireFromButton();
		}
	}
	
    public IEnumerator AutoFireHold()
    {
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
    }
	
	/// <summary>
	/// A cocked gun fires through PrepFireGun; an uncocked one only clicks. triggerHold then marks
	/// the gun as firing for 0.2 s, which blocks another press-triggered shot.
	/// </summary>
	public void FireFromButton()
	{
		if(!isBusy)
		{
			if(hammerSoundHasTriggered)
				PrepFireGun();
			else
				audio.PlayOneShot(emptyClick);
			if(unlimitedAmmo && needsBump)
				chambered = false;
			StartCoroutine(triggerHold());
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	
    /// <summary>
    /// Runs the next auto shot 0.07 s later in scaled time, but only if no release has happened
    /// since the press.
    /// </summary>
    public IEnumerator ConstantFireTimer()
    {
		yield return new WaitForSeconds(0.07f);
        if (triggerTapReference == currentTapReference)
            CheckAutoFire();
	}
	
	/// <summary>
	/// With the trigger held and a round chambered, fires, takes a round and schedules the next
	/// tick. Trace with 1 round: a shot leaves 0; the next tick fires the chambered round and
	/// clears chambered; the tick after that dry-fires.
	/// </summary>
	public void CheckAutoFire()
	{
		if(triggerHeldDown)
		{
			if(chambered)
			{
				FireGun();
				StartCoroutine("ConstantFireTimer");
				if(ammo == 0)
					chambered = false;
				if(ammo > 0)
					{
						ammo -= 1;
						UpdateClip();
					}
				if(unlimitedAmmo && needsBump)
					chambered = false;
			}
			else
			{
				// Dry fire uncocks the gun and resets slideCalc, so the slide has to be pulled
				// again.
				gunBody.animation.Play("FireEmpty");
				audio.PlayOneShot(letGo);
				slideCalc = 0;
				hammerSoundHasTriggered = false;
			}				
		}
	}
	
	public void CheckReloadButton()
	{
		if(GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if(!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				StartCoroutine("Reload");
			}
			else
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
	}
	
	/// <summary>
	/// Ignored while busy or firing. ammo is 0 for the 0.95 s animation and becomes 30 afterwards;
	/// the tutorial then points to the trigger if the gun is cocked and to the slide if not.
	/// </summary>
	public IEnumerator Reload()
	{
		if(!isBusy && !isFiring)
		{
			isBusy = true;
			ammo = 0;
			gunBody.animation.Rewind("Reload");
			gunBody.animation.Play("Reload");
			audio.PlayOneShot(reload1);
			yield return new WaitForSeconds(0.95f);
			audio.PlayOneShot(reload2);
			clipFull.active = true;
			isBusy = false;
			ammo = 30;
			UpdateClip();
			if(hammerSoundHasTriggered)
				TutorialStep(2);
			else
				TutorialStep(1);
		}
	}
	
    /// <summary>
    /// Refills the clip to 30 at once, and plays the locked-back variant if the slide was left at
    /// full pull.
    /// </summary>
    public IEnumerator Bump()
    {
		ammo = 30;
		UpdateClip();
		audio.PlayOneShot(reload3);
		if(!topLock )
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
    /// Casts a ray up to 5 units from the main camera through the touch point. Hitting the
    /// TriggerControl collider fires just as the fire button does, and also turns off camera
    /// navigation.
    /// </summary>
    public void CheckColliders()
    {
		if(!isFiring)
		{
	        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
	        RaycastHit hit = new RaycastHit();
	
	        if (Physics.Raycast(ray.origin, ray.direction, out hit, 5))
	        {
	            Transform t = hit.transform;
	            if (hit.collider.name == "TriggerControl")
	            {
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					if(!autoFireHold)
						currentTapReference = triggerTapReference;
					if(!isBusy)
					{
						if(hammerSoundHasTriggered)
							PrepFireGun();
						else
							audio.PlayOneShot(emptyClick);
						if(unlimitedAmmo && needsBump)
							chambered = false;
						StartCoroutine(triggerHold());
					}				
	            }
	        }
		}
    }
	
	/// <summary>
	/// An empty clip means a dry fire that uncocks the gun. Otherwise a cocked gun fires and takes
	/// a round, for example 30 becomes 29, and the auto-fire timer starts.
	/// </summary>
	public void PrepFireGun()
	{
		if(ammo == 0)
		{
			chambered = false;
			gunBody.animation.Play("FireEmpty");
			audio.PlayOneShot(letGo);
			slideCalc = 0;
			hammerSoundHasTriggered = false;
		}
		if(ammo > 0 && hammerSoundHasTriggered)
		{
			chambered = true;
			FireGun();
			StartCoroutine("ConstantFireTimer");
			if(ammo == 0)
				chambered = false;
			if(ammo > 0)
			{
				ammo -= 1;
				UpdateClip();
			}
		}
	}
	
	public bool firstBulletFired;
	
	/// <summary>
	/// Rewinds the Fire animation before playing it, so rapid shots restart it instead of waiting
	/// for it to finish. A shot at ammo 0 moves the tutorial to step 3.
	/// </summary>
	public void FireGun()
	{
		if(isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
		if(ammo == 0)
			TutorialStep(3);		
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine("EjectShell");
		Flash();
	}
	
    /// <summary>
    /// Animates the next pooled shell out of the gun, then plays a shell-landing sound on the next
    /// source in the round-robin pool.
    /// </summary>
    public IEnumerator EjectShell()
    {
		GameObject ejectedShell = null;
		if (ejectShellReference == 1)
		{
			ejectedShell = shell1;
		}
		else if (ejectShellReference == 2)
		{
			ejectedShell = shell2;
		}
		else if (ejectShellReference == 3)
		{
			ejectedShell = shell3;
		}		
		else if (ejectShellReference == 4)
		{
			ejectedShell = shell4;
		}
		else if (ejectShellReference == 5)
		{
			ejectedShell = shell5;
		}		
		else if (ejectShellReference == 6)
		{
			ejectedShell = shell6;
		}		
		else if (ejectShellReference == 7)
		{
			ejectedShell = shell7;
		}		
		else if (ejectShellReference == 8)
		{
			ejectedShell = shell8;
		}
		
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		// Random.Range with integer arguments excludes the maximum, so this gives 0 or 1, picking
		// the slow or fast spin about equally often.
		var randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if(randomShellSpeed == 0)
			StartCoroutine(ShellSpinSlow(ejectedShell));
		else
			StartCoroutine(ShellSpinFast(ejectedShell));
		
		var waitTime = 0.6f + ejectShellReference/10;
		// Advances the shared pool index with wraparound: 3 becomes 4, while 8 becomes 0 and then
		// 1.
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference = ejectShellReference + 1;
		yield return new WaitForSeconds(waitTime);
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if(shellSoundEmitter == shellSoundMaker.Length)
			shellSoundEmitter = 0;	
	}
	
	/// <summary>
	/// Steps through a spin sheet of 0.125-wide columns and 0.0625-tall rows. Columns 1 to 7 run
	/// against rows 0 to -0.1875 and then -0.25 to -0.4375, giving 56 frames that each last
	/// animationFrameTime.
	/// </summary>
	public IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		for(int rotationNum = 1; rotationNum < 8; rotationNum++)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f*rotationNum), 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f*rotationNum), (-0.0625f)));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f*rotationNum), (-0.125f)));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f*rotationNum), (-0.1875f)));
			yield return new WaitForSeconds(animationFrameTime);
		}
		for(int rotationNum = 1; rotationNum < 8; rotationNum++)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f*rotationNum), (-0.25f)));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f*rotationNum), (-0.3125f)));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f*rotationNum), (-0.375f)));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f*rotationNum), (-0.4375f)));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	/// <summary>
	/// Uses the same sheet but every other row, 28 frames per pass, and repeats the pass twice.
	/// </summary>
	public IEnumerator ShellSpinFast(GameObject shell)
	{
		for(int spinNum = 0; spinNum < 2; spinNum++)
		{
		for(int rotationNum = 1; rotationNum < 8; rotationNum++)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f*rotationNum), 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f*rotationNum), (-0.125f)));
			yield return new WaitForSeconds(animationFrameTime);
		}
		for(int rotationNum = 1; rotationNum < 8; rotationNum++)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f*rotationNum), (-0.25f)));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.125f*rotationNum), (-0.375f)));
			yield return new WaitForSeconds(animationFrameTime);
		}
		}
	}
	
	/// <summary>
	/// Shows the texture for 0 to 30 rounds; any other count leaves the indicator unchanged. With
	/// unlimited ammo, reaching 1 refills ammo to 30 while the indicator still shows 1 until the
	/// next update.
	/// </summary>
	public void UpdateClip()
	{
		var clipUsed = ammo;
		if(clipUsed == 0)
			clipIndicator.texture = ammo0;
		else if(clipUsed == 1)
		{
			clipIndicator.texture = ammo1;
			if(unlimitedAmmo)
				ammo = 30;
		}
		else if(clipUsed == 2)
			clipIndicator.texture = ammo2;
		else if(clipUsed == 3)
			clipIndicator.texture = ammo3;
		else if(clipUsed == 4)
			clipIndicator.texture = ammo4;
		else if(clipUsed == 5)
			clipIndicator.texture = ammo5;
		else if(clipUsed == 6)
			clipIndicator.texture = ammo6;
		else if(clipUsed == 7)
			clipIndicator.texture = ammo7;
		else if(clipUsed == 8)
			clipIndicator.texture = ammo8;
		else if(clipUsed == 9)
			clipIndicator.texture = ammo9;
		else if(clipUsed == 10)
			clipIndicator.texture = ammo10;
		else if(clipUsed == 11)
			clipIndicator.texture = ammo11;
		else if(clipUsed == 12)
			clipIndicator.texture = ammo12;
		else if(clipUsed == 13)
			clipIndicator.texture = ammo13;
		else if(clipUsed == 14)
			clipIndicator.texture = ammo14;
		else if(clipUsed == 15)
			clipIndicator.texture = ammo15;
		else if(clipUsed == 16)
			clipIndicator.texture = ammo16;
		else if(clipUsed == 17)
			clipIndicator.texture = ammo17;
		else if(clipUsed == 18)
			clipIndicator.texture = ammo18;
		else if(clipUsed == 19)
			clipIndicator.texture = ammo19;
		else if(clipUsed == 20)
			clipIndicator.texture = ammo20;
		else if(clipUsed == 21)
			clipIndicator.texture = ammo21;
		else if(clipUsed == 22)
			clipIndicator.texture = ammo22;
		else if(clipUsed == 23)
			clipIndicator.texture = ammo23;
		else if(clipUsed == 24)
			clipIndicator.texture = ammo24;
		else if(clipUsed == 25)
			clipIndicator.texture = ammo25;
		else if(clipUsed == 26)
			clipIndicator.texture = ammo26;
		else if(clipUsed == 27)
			clipIndicator.texture = ammo27;
		else if(clipUsed == 28)
			clipIndicator.texture = ammo28;
		else if(clipUsed == 29)
			clipIndicator.texture = ammo29;
		else if(clipUsed == 30)
			clipIndicator.texture = ammo30;
	}
	
	
	/// <summary>
	/// An unsilenced shot shows the muzzle flash from its first frame and plays on the next gunshot
	/// source. With 3 sources, shots use 0, 1, 2 and then 0 again.
	/// </summary>
	public void Flash()
	{
		if(silenced)
			audio.PlayOneShot(silencedGunShot);
		else
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter++;
			if(soundEmitter == soundMaker.Length)
				soundEmitter = 0;
		}
	}
	
	/// <summary>
	/// Throws out a live round from the bullet pool. It advances the same pool index as EjectShell,
	/// then plays shellEmpty after the wait.
	/// </summary>
	public IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		if (ejectShellReference == 1)
		{
			ejectedShell = bullet1;
		}
		else if (ejectShellReference == 2)
		{
			ejectedShell = bullet2;
		}
		else if (ejectShellReference == 3)
		{
			ejectedShell = bullet3;
		}		
		else if (ejectShellReference == 4)
		{
			ejectedShell = bullet4;
		}
		else if (ejectShellReference == 5)
		{
			ejectedShell = bullet5;
		}		
		else if (ejectShellReference == 6)
		{
			ejectedShell = bullet6;
		}		
		else if (ejectShellReference == 7)
		{
			ejectedShell = bullet7;
		}		
		else if (ejectShellReference == 8)
		{
			ejectedShell = bullet8;
		}
		
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		var randomShellSpeed = UnityEngine.Random.Range(0, 2);
		if(randomShellSpeed == 0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		else
			StartCoroutine(ShellSpinFast(ejectedShell));
		
		var waitTime = 0.6f + ejectShellReference/10;
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference = ejectShellReference + 1;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellEmpty);
	}
	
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
	/// Moves the slide with the finger by the distance dragged since the first hit. Example: if
	/// slideReturnPosition is 0.02 and the finger has moved 0.05 left, slideCalc is -0.03 and the
	/// slide moves there.
	/// </summary>
	public void SlideTouch()
	{
        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(ray.origin, ray.direction, out hit, 5))
        {
            if (hit.collider.name == "SlideControl")
            {
				cameraControlScript.SetNavigate(false);
				if(!slideOffsetCalc)
				{
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
				}
				slideCalc = slideReturnPosition + hit.point.x-slideOffset;
				// The slide is only drawn between its stop at -0.066 and its rest position.
				// slideCalc is still updated beyond that range, so Update can snap or chamber.
				if(slideCalc > -0.066f && slideCalc < slideReturnPosition)
				{
					var slidePosition = slide.transform.position;
					slidePosition.x = slideCalc;
					slide.transform.position = slidePosition;
				}
				userSliding = true;
            }
        }
	}
	
	/// <summary>
	/// Positions the hint graphics in screen-space GUI coordinates for the current view. In the
	/// back view the arrow is mirrored with a negative x scale and heads to a different
	/// destination.
	/// </summary>
	public void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		if(tutorialStep == 1)
		{
			tutorialText.texture = tutorialStep1;
			if(viewNormal)
			{
				TutorialSlide.transform.position = new Vector3((0.513f), 0.6573f, 0);
				TutorialArrow.transform.position = new Vector3((0.3981f), 0.5738f, -1);
				var mirrorImageValue = 0.0652f;
				var selfScale = TutorialArrow.transform.localScale;
				selfScale.x = mirrorImageValue;
				TutorialArrow.transform.localScale = selfScale;
				arrowDestination = 0.2636f;
			}
			else
			{
				TutorialSlide.transform.position = new Vector3((0.465f), 0.6573f, 0);
				TutorialArrow.transform.position = new Vector3((0.5051f), 0.5738f, -1);
				var mirrorImageValue = -0.0652f;
				var selfScale = TutorialArrow.transform.localScale;
				selfScale.x = mirrorImageValue;
				TutorialArrow.transform.localScale = selfScale;
				arrowDestination = 0.62f;
			}
			if(isTutorialOn)
			{
				if(TutorialSlide.enabled == false)
					StartCoroutine(FadeIn(TutorialSlide));
				if(TutorialArrow.enabled == false)
					StartCoroutine(FadeIn(TutorialArrow));
				if(!arrowAnimating)
					StartCoroutine("AnimateArrow");	
				if(TutorialTrigger.enabled == true)
					StartCoroutine(FadeOut(TutorialTrigger));
	
			}
		}
		else if(tutorialStep == 2)
		{
			tutorialText.texture = tutorialStep2;
			if(viewNormal)
				TutorialTrigger.transform.position = new Vector3((0.524f), 0.5238f, 0);
			else
				TutorialTrigger.transform.position = new Vector3((0.4806f), 0.5238f, 0);
			if(isTutorialOn)
			{
				if(TutorialTrigger.enabled == false)
					StartCoroutine(FadeIn(TutorialTrigger));
				if(TutorialArrow.enabled == true)
					StartCoroutine(FadeOut(TutorialArrow));
				if(TutorialSlide.enabled == true)
					StartCoroutine(FadeOut(TutorialSlide));
			}
		}
		else if(tutorialStep == 3)
		{
			tutorialText.texture = tutorialStep3;
			if(isTutorialOn)
			{
				if(TutorialArrow.enabled == true)
					StartCoroutine(FadeOut(TutorialArrow));
				if(TutorialSlide.enabled == true)
					StartCoroutine(FadeOut(TutorialSlide));
				if(TutorialTrigger.enabled == true)
					StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
	}
	
    /// <summary>
    /// Fades the texture from alpha 0 up to 0.5 in steps of 0.025, one per frame, over about 20
    /// frames.
    /// </summary>
    public IEnumerator FadeIn(GUITexture fadeIn)
    {
		var fadeColor = fadeIn.color;
		fadeColor.a = 0.0f;
		fadeIn.color = fadeColor;
		fadeIn.enabled = true;
		for(float i = 0.0f; i < 0.5f; i += .025f)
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
    /// Fades out, disables the texture, and then sets alpha back to 0.5, so a texture later enabled
    /// directly, as AnimateArrow does with the arrow, appears at half alpha.
    /// </summary>
    public IEnumerator FadeOut(GUITexture fadeOut)
    {
		Color fadeColor;
		for(float i = 0.5f; i > 0.0f; i -= .025f)
		{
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
}
