/*
 * Simulates a touch-driven MP7 model. Update sends each touch-down to hit-test and raycast
 * handlers based on which menu is open. Each held frame starts SlideTouch, which drags the slide,
 * magazine, grip or trigger, and each release snaps those parts back and may chamber a round. The
 * fire button, trigger tap, dragged trigger and a device shake all share the chambered, ammo,
 * isBusy and isFiring flags, and each refreshes the clip indicator through UpdateClip. Coroutines
 * animate zoom, turning to the other side, shell and bullet ejection, reloads and tutorial hints,
 * and copy zoom and offset state into MP7CameraControl so both scripts agree on the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

[System.Serializable]
public class MP7Constructor : MonoBehaviour{

	/// <summary>
	/// Holds the Animation clips this script plays (Fire, ClipOut, ClipIn, InsertClip, ClipAppear,
	/// Bump, BumpToplock, StockExtend, StockRetract), and its renderer is hidden while the other
	/// side is viewed.
	/// </summary>
	public GameObject gunBody;
	public GameObject slide;
	public GameObject knife;
	/// <summary>
	/// Each member ending in OS is the counterpart shown while viewNormal is false; ToggleOtherSide
	/// and the accessory toggles switch renderers between each pair.
	/// </summary>
	public GameObject scope, scopeOS;
	
	public GameObject stock;
	public GameObject stockOS;
	
	/// <summary>
	/// gripExtend is rotated by dragging GripControl in SlideTouch, and the gripRetract pair
	/// replaces it once the angle passes 87 degrees.
	/// </summary>
	public GameObject gripExtend, gripExtendOS;
	public GameObject gripRetract, gripRetractOS;
	
	public GameObject trigger;
	public GameObject clipFull;
	public GameObject silencer, silencerOS;
	public GameObject frontSight, rearSight;
	
	public GameObject stockHolder, stockHolder2;
	public GameObject stockHolderOS, stockHolder2OS;
	
	public GameObject magazineCollider;
	/// <summary>
	/// Enlarged while the magazine is dragged or a replacement appears, and set back to .125 x .2 x
	/// .05 on release or insertion.
	/// </summary>
	public BoxCollider magazineBoxCollider;	
	/// <summary>
	/// Switched off recursively while the magazine is dragged, so SlideTouch raycasts during the
	/// drag cannot hit the other parts; the touch release turns it back on.
	/// </summary>
	public GameObject otherColliders;
	public GameObject slideColliderControl, RearSightControl, FrontSightControl;

	
	/// <summary>
	/// Grip drag state: gripOriginal is the hit x when the drag starts, gripCurrent is the angle
	/// saved at release, and gripOffset = gripCurrent - (dx * 1200). For example, with gripCurrent
	/// 0 and a finger moving from x .10 to .05, gripOffset is 60 degrees.
	/// </summary>
	public bool gripTouched;	
	public float gripOffset;
	public float gripOriginal;
	public float gripCurrent;
	
	public GameObject newMuzzleFlash;
	public GameObject gunBack;
	
	public GameObject ClipReleaseUp, ClipReleaseDown, ClipReleaseUpOS, ClipReleaseDownOS;
	private int gripVar = 1;
	private bool gripSnap = false;
	
	public GameObject FireModeAuto, FireModeSemi, FireModeSafe;
	public GameObject FireModeAutoOS, FireModeSemiOS, FireModeSafeOS;
	/// <summary>
	/// Mirrors fireMode (0 auto, 1 semi, 2 safe, matching the switch textures) so ToggleOtherSide
	/// can re-show the selector model for the current mode.
	/// </summary>
	private int varFireMode = 0;
	
	public GameObject innerBarrel, chamber;
	public Camera mainCamera;
	/// <summary>
	/// Set when the Settings tab is tapped inside the accessories menu, so ToggleSettings goes back
	/// to the settings page instead of closing both menus; ToggleSettings clears it again.
	/// </summary>
	public bool backToSettings;
	
	/// <summary>
	/// stockState is 0 when the stock is retracted and 1 when it is extended. The two sight flags
	/// record whether each sight is raised, so the next tap folds it or raises it.
	/// </summary>
	private int stockState = 0;
	private bool rearSightUp = true;
	private bool frontSightUp = true;
	
	/// <summary>
	/// Screen position of the latest touch-down. Every HitTest check in the Check* handlers reads
	/// it.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first mouse-button release, which only sets it. Until then,
	/// touch-downs, held touches, Escape and Menu are all ignored.
	/// </summary>
	public bool firstTouch;
	
	//GUI Elements
	public  GUITexture otherSideGUI;
	public  GUITexture topMenuGUI;
	public  GUITexture GUISettingsButton;
	public  Texture2D settingsButtonActiveGUI;
	public  Texture2D settingsButtonInactiveGUI;
	
	public  GUITexture GUIFireButton;
	public  Texture2D fireButtonActiveGUI;
	public  Texture2D fireButtonInactiveGUI;
	
	public  GUITexture GUIZoomButton;
	public  Texture2D zoomButtonActiveGUI;
	public  Texture2D zoomButtonInactiveGUI;
	
	public  GUITexture GUITutorialButton;
	public  Texture2D tutorialButtonActiveGUI;
	public  Texture2D tutorialButtonInactiveGUI;
	
	public  GUITexture GUIControlCloseMenu;
	public  GUITexture GUIControlReload;
	public  GUITexture GUIControlSelectGun;
	public  GUITexture GUIControlSettingsTab;
	public  GUITexture GUIControlAccessoriesTab;
	
	public GUITexture settingsMenuGUI;
	public GUITexture accessoriesMenuGUI;
	
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;	
		
	public GUITexture slowMoGUI;
	public  Texture2D slowMo2DTexture;
	public  Texture2D fastMo2DTexture;
	
	public GUITexture unlimitedAmmoGUI;
	public  Texture2D unlimitedAmmoTexture;
	public  Texture2D limitedAmmoTexture;
	
	public GUITexture thumbstickControlGUI;
	public  Texture2D regularControlTexture;
	public  Texture2D invertedControlTexture;
	
	public GUITexture scopeAttachedGUI;
	public Texture2D attachedTexture;
	public Texture2D detachedTexture;
	
	public GUITexture gripAttachedGUI;
	public  GUITexture tutorialText;
	public  Texture2D tutorialStep1;
	public  Texture2D tutorialStep2;
	public  Texture2D tutorialStep3;
	public  Texture2D tutorialStep4;
	public  Texture2D tutorialStep5;
	public  GUITexture TutorialArrow;
	public  GUITexture TutorialSlide;
	public  GUITexture TutorialTrigger;
	/// <summary>
	/// Selects which tutorialStepN texture TutorialStep shows (1 to 5). AnimateArrow keeps running
	/// only while this is 1.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating = false;
	/// <summary>
	/// World x that AnimateArrow eases the tutorial arrow toward; TutorialStep sets it for each
	/// side of the gun.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired = false;
	
	public GUITexture switchIndicator;
	public Texture2D switchAuto;
	public Texture2D switchSemi;
	public Texture2D switchSafe;
	
	public Transform cameraTransform;
	
	public GUITexture clipIndicator;
	public Texture2D ammoBump;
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
	
	//For screen with
	private int downX, downY;
	private int upX, upY;
	private int mouseX, mouseY;
	
	//Swiping Stuff
	private float touch1, touch2, touch3;
	
	//Sounds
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
	public AudioClip sights;
	
	/// <summary>
	/// triggerHeldDown is true from a press on the fire button or trigger until release, and
	/// CheckAutoFire keeps shooting while it holds. isBusy covers ToggleSettings and Reload and
	/// blocks firing and reloading.
	/// </summary>
	public bool triggerHeldDown, autoFireHold, isSettingsMenu, isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// isFiring is raised for .2 s (auto) or .08 s (semi) after a shot and blocks new shots,
	/// collider taps and live-bullet ejection. chambered means a round is ready; releasing a fully
	/// pulled slide with ammo left sets it.
	/// </summary>
	public bool isFiring, isBusy, userSliding, triggerSliding, chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	public bool textureFiltered;
	public bool stockActive;
	public bool silenceActive;
	public bool gripActive;
	public bool scopeActive;
	
	/// <summary>
	/// Exactly one of zoomedIn and zoomedOut, or neither for the normal view, describes the target
	/// view. zooming is true while a zoom coroutine animates, and then Update only eases z.
	/// </summary>
	public bool zooming, zoomedIn, zoomedOut;
	public bool isSlowMo;
    
    public bool slideOffsetCalc;
    public bool triggerOffsetCalc;
	
	public bool hammerSoundHasTriggered;	
	
	/// <summary>
	/// While needsBump is set, a shake runs Bump instead of firing, and with unlimitedAmmo a shot
	/// unchambers the gun. topLock chooses the BumpToplock clip and is cleared when the slide is
	/// released.
	/// </summary>
	public bool needsBump, topLock;
    
	public bool movingToOtherSide;
	public bool viewNormal = true;
	/// <summary>
	/// Z offset added to originalCameraPosition: 0 for the normal side, 3.4 for the other side, and
	/// 1.72 at the midpoint of a turn. viewHeightJumpOffset lifts the camera .175 at that midpoint.
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	/// <summary>
	/// Start overwrites this with 20. Every consumer treats the count as 0 to 20, to match the
	/// ammo0 to ammo20 textures.
	/// </summary>
	public int ammo = 30;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// triggerTapReference goes up on every release, and currentTapReference copies it at a press.
	/// ConstantFireTimer keeps auto fire going only while they match, so a release ends the chain.
	/// </summary>
	public int triggerTapReference, currentTapReference;
	public int fireMode;
	/// <summary>
	/// Round-robin indices into the pooled objects: shells cycle 1 to 14 and bullets cycle 1 to 7.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// slideOffset is the hit x when a slide drag starts, and slideCalc is the slide's proposed
	/// world x. slideReturnPosition is the cached resting x that the slide snaps back to on
	/// release.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float localTriggerReturnPosition;
	/// <summary>
	/// Either 1 or .25. Lerp rates are divided by it and coroutine waits are multiplied by it,
	/// which keeps those animations at the same real-time speed under slow motion.
	/// </summary>
	public float slowMoFactor;
	
	/// <summary>
	/// The myAccelerometer fields are low-pass averages of the device acceleration axes, updated
	/// each FixedUpdate.
	/// </summary>
	public float inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time.time of the last shake action, used to allow at most one shake response every .5 s.
	/// </summary>
	public float lastTime;
	
	public float topLockOffset;
	/// <summary>
	/// Scaled-time wait between atlas frames in ShellSpin, ShellSpinFast and BulletSpin; SlowMo
	/// sets it to .016 or .01.
	/// </summary>
	public float animationFrameTime;
	public float smoothing = 25;
    public Vector3 originalCameraPosition;
    
    //Clip
    public bool ammoAttached = true;
    public bool ammoControlTouched;
    /// <summary>
    /// Magazine state: ammoAttached means seated, ammoOnscreen means the removed magazine is still
    /// visible, and newAmmoOnScreen means a replacement from GetNewAmmo is waiting to be dragged
    /// in.
    /// </summary>
    public bool ammoOnscreen = true;
    public bool newAmmoOnScreen;
    public float ammoControlOriginalPosition;
    public float ammoControlCurrentPosition;
    public Transform ammoTransform;
    public float ammoControlOffset;
    public float ammoControlAdjustedOffset;
    /// <summary>
    /// Local y of the seated magazine, cached by cacheReturnPosition. Drags are measured from it,
    /// and a released but still seated magazine snaps back to it.
    /// </summary>
    public float ammoCrateReturnPosition;
    /// <summary>
    /// Extra downward step added each frame while a magazine falls; it grows by .015 per frame and
    /// resets to 0 once the magazine leaves the screen.
    /// </summary>
    public float ammoAcceleration;
    public bool ammoNeedsGuiding;
    /// <summary>
    /// Local position where a replacement magazine appears; the drag offsets in SlideTouch are
    /// added to it.
    /// </summary>
    public Vector3 newAmmoReturnPosition;
    public bool ammoAttaching;
    public float ammoControlOriginalPositionX;
    public float ammoControlCurrentPositionX;
    public float ammoControlOffsetX;
    
    /// <summary>
    /// A replacement magazine only starts to fall after it has been touched at least once and let
    /// go.
    /// </summary>
    public bool newAmmoTouchedOnce;
    public bool gettingAmmo;
    
	public MP7CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public float speed = 5.0F;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;
    
    //Shells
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
    
    //Bullets
    public GameObject bullet1;
    public GameObject bullet2;
    public GameObject bullet3;
    public GameObject bullet4;
    public GameObject bullet5;
    public GameObject bullet6;
    public GameObject bullet7;
    public GameObject bullet8;
    
    private float stockOffsetCamera;
    private float silenceOffsetCamera;
    
    /// <summary>
    /// Pools of AudioSources used round-robin: each shot or shell sound restarts the next source in
    /// turn, and the index wraps to 0 at Length.
    /// </summary>
    public AudioSource[] soundMaker;
    public AudioSource[] shellSoundMaker;
    private int soundEmitter;
    private int shellSoundEmitter;
	
    /// <summary>
    /// On pause, sets a 120000 ms continue window and ends the FlurryAndroid session; on resume,
    /// starts a new one.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        if (paused){
        	FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
        }else{
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }
    }
    

	/// <summary>
	/// Forces landscape, caches the camera's start position, loads 20 rounds with unlimited ammo
	/// off, and restores the thumbstick direction.
	/// </summary>
	public virtual void Start () {	
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - MP7", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		originalCameraPosition = mainCamera.transform.position;

		slowMoGUI.texture = fastMo2DTexture;
		ammo = 20;
		
		unlimitedAmmo = false;		
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// The slide, trigger and magazine rest positions are filled in .2 s later by this
		// coroutine; touches handled before then use whatever those fields held.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		
		//Set up menu
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		// PlayerPrefs.GetFloat returns 0 for a missing key, so only a stored -1 selects inverted
		// control and anything else falls to regular.
		float playerDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (playerDirection == -1)
		{
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick=false;
		}
		else
		{
			cameraControlScript.thumbstickDirection=1;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick=true;
		}
		
		// timeScale is global and survives scene loads, so it is reset to 1 here along with
		// slowMoFactor.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// After .2 s, caches the world x of the slide and trigger, the trigger's local x, and the
	/// magazine transform with its local y. It also resets the grip angle and sets where
	/// replacement magazines spawn.
	/// </summary>
	public IEnumerator cacheReturnPosition(){
		yield return new WaitForSeconds(.2f);	
		
		slideReturnPosition = slide.transform.position.x;
		triggerReturnPosition = trigger.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		gripCurrent = 0;
        
        ammoTransform = clipFull.transform;
        // Parents the magazine collider to the magazine, so the collider follows the magazine
        // while it is dragged or falls.
        magazineCollider.transform.parent = ammoTransform;
        ammoCrateReturnPosition = ammoTransform.localPosition.y;   
        
        newAmmoReturnPosition = new Vector3(1.64f, -1.66f, -.01f);
	}
		
	/// <summary>
	/// Detects a shake. Each axis keeps an exponential average with weight .1, and the reading
	/// minus that average gives a high-pass value. For example, from rest, a sudden x of 2.3 gives
	/// an average of .23 and a difference of 2.07, which is below 2.2; an x of 2.5 gives 2.25,
	/// which triggers.
	/// </summary>
	public virtual void FixedUpdate () {
        myAccelerometer1 = Input.acceleration.x * .1f + myAccelerometer1 * .9f;
        myAccelerometer2 = Input.acceleration.y * .1f + myAccelerometer2 * .9f;
        myAccelerometer3 = Input.acceleration.z * .1f + myAccelerometer3 * .9f;
        
        float x = Input.acceleration.x - myAccelerometer1;
        float y = Input.acceleration.y - myAccelerometer2;
        float z = Input.acceleration.z - myAccelerometer3;
        
        float inputAcceleration = Mathf.Sqrt(x * x + y * y + z  * z);
		
		if ( inputAcceleration >= 2.2f){
			// Time.time follows timeScale, so under .25 slow motion the .5 s gap lasts 2 real
			// seconds.
			if (Time.time > lastTime+.5f){
				// A shake fires like the fire button only when the gun is idle and no bump is
				// pending. Otherwise, if a bump is pending, it clears the flag and runs Bump.
				if (!needsBump&&!isFiring&&!isBusy&&!triggerHeldDown)FireFromButton();
				if (needsBump){needsBump = false; StartCoroutine(Bump());}
				lastTime=Time.time;
			}
		
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// b is always true, so the comparisons against it below simply test userSliding.
		bool b = true;
		//Zoom Stuffs
		if (!zooming){
			// Each frame outside a zoom animation, eases the camera toward the target for the
			// current state at rate deltaTime*25/slowMoFactor. At 60 fps that is about .42 per
			// frame; under slow motion deltaTime shrinks to a quarter, and dividing by .25
			// restores the same per-frame step.
			if (zoomedIn){
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset)){
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset, viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
				}
			}else if (zoomedOut){
				// With the stock or silencer attached, zoomed-out keeps the x and y set by
				// StockZoom, SilenceZoom or Zoom and only eases z.
				if (!stockActive && !silenceActive){
					if (mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset)){
						cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset, viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
					}
				}else if (mainCamera.transform.position.z != originalCameraPosition.z+viewDifferentOffset){
						float newZ = Mathf.Lerp(cameraTransform.position.z,originalCameraPosition.z+viewDifferentOffset,Time.deltaTime*25/slowMoFactor);
						Vector3 modifyZ = cameraTransform.position;
						modifyZ.z = newZ;
						cameraTransform.position = modifyZ;
				}

						
			}else if (movingToOtherSide){
				if (mainCamera.transform.position != originalCameraPosition + new Vector3((silenceOffsetCamera-stockOffsetCamera),0,viewDifferentOffset)){
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3((silenceOffsetCamera-stockOffsetCamera),viewHeightJumpOffset, viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
				}
			}
		}else{
			// While a zoom coroutine runs, it owns x, y and field of view, so only z is eased
			// here.
			if(mainCamera.transform.position.z != originalCameraPosition.z+viewDifferentOffset){
			float newZ = Mathf.Lerp(cameraTransform.position.z,originalCameraPosition.z+viewDifferentOffset,Time.deltaTime*25/slowMoFactor);
			Vector3 modifyZ = cameraTransform.position;
			modifyZ.z = newZ;
			cameraTransform.position = modifyZ;}
		}
			
		// The back key returns to gun selection: it resets timeScale, stores GunSelection3 under
		// LoadLevel and loads the Loading scene, the same as CheckBackToGunSelection.
		if( Input.GetKeyUp(KeyCode.Escape) && firstTouch){
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		// The Menu key opens or closes settings through the same coroutine as the on-screen
		// button.
		if( Input.GetKeyUp(KeyCode.Menu) && firstTouch){
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		// A pulled-out magazine that is not held falls by .05 plus the growing acceleration each
		// frame. After 10 frames it has dropped .5 + .015*(0+1+...+9) = 1.175. Below local y -7 it
		// counts as gone and GetNewAmmo brings a replacement.
		if (!ammoAttached && ammoOnscreen){
		
			if (!ammoControlTouched){
				ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - .05f - ammoAcceleration, ammoTransform.localPosition.z);
				ammoAcceleration +=.015f;
			}
			if (ammoTransform.localPosition.y < -7){
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		
		if (newAmmoOnScreen && !ammoAttached){
		
			// The replacement falls the same way, but only after it has been touched once.
			if (!ammoControlTouched && newAmmoTouchedOnce){
				ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - .05f - ammoAcceleration, ammoTransform.localPosition.z);
				ammoAcceleration +=.015f;
			}
			// A replacement dropped below -10 is discarded and GetNewAmmo is started again, so
			// another one is offered.
			if (ammoTransform.localPosition.y < -10){
				newAmmoOnScreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		
		// The first time in a drag that the slide passes -.36, this plays the pull sound once,
		// advances the tutorial (step 2, or step 4 when empty), and throws out the chambered live
		// round unless a shot is in progress.
		if (userSliding == b){
			if (slideCalc < -.36f){
				if (!hammerSoundHasTriggered){
					GetComponent<AudioSource>().PlayOneShot(pullBack);
					hammerSoundHasTriggered = true;
					
					if (ammo > 0){TutorialStep(2);}
					else{TutorialStep(4);}
					
					if (chambered && !isFiring) StartCoroutine(EjectBullet());

				}

			}
		}
		
		// A touch-down records the position and dispatches by menu state. The accessories menu
		// leaves isSettingsMenu true, so it must be tested before the plain settings branch.
		if( Input.GetMouseButtonDown(0) && firstTouch){
				downX = (int)Input.mousePosition.x;
				downY = (int)Input.mousePosition.y;
				fingerPos = Input.mousePosition;	
			
			if (!isSettingsMenu){
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
				
			}else if(isAccessoriesMenu){
				// The accessories page handles silencer and scope toggles, switching back to
				// settings, closing, and leaving to gun selection.
				CheckSilencer();
				CheckScope();
				CheckSettings();
				CheckCloseSettings();
				CheckBackToGunSelection();
				
			}else if (isSettingsMenu){

				CheckSlowMo();
				CheckLimitedAmmo();
				CheckThumbstick();
				CheckCloseSettings();
				CheckSettings();
				CheckAccessories();
				CheckBackToGunSelection();
			}	
			
		}
		
		// On release, the very first release only arms firstTouch. After that, every release ends
		// any trigger hold and counts a new tap.
		if ( Input.GetMouseButtonUp(0)){
		if (firstTouch){
				triggerTapReference++;
			triggerHeldDown = false;
			// Opens a .11 s window during which a new press keeps the old currentTapReference. For
			// example, a press copies 3, the release makes it 4, and a press .05 s later still
			// holds 3, so ConstantFireTimer sees 4 != 3 and fires no automatic follow-up.
			StartCoroutine(AutoFireHold());
			upX = (int)Input.mousePosition.x;
			upY = (int)Input.mousePosition.y;
			GUIFireButton.texture = fireButtonInactiveGUI;
			
			if (!isSettingsMenu){
				if (userSliding == b){
					userSliding = false;
					
					GetComponent<AudioSource>().PlayOneShot(letGo);
					
					topLock = false;
					topLockOffset = 0;
					
					// Only a pull that reached -.36 cycles the action. With ammo it chambers a
					// round and uses it, so 20 becomes 19 and the indicator updates; with 0 it
					// leaves the gun unchambered.
					if (hammerSoundHasTriggered){
						if (ammo == 0){
							chambered = false;
						}if (ammo > 0){
							chambered = true;
							ammo-=1;
							UpdateClip();
							TutorialStep(3);
						}
					}
					hammerSoundHasTriggered = false;
					// Resets the per-drag latch so the next slide drag records a new start x, then
					// the slide snaps back to its cached rest.
					slideOffsetCalc = false;
					//Move Return Position Back
					
					slide.transform.position = new Vector3(slideReturnPosition, slide.transform.position.y, slide.transform.position.z);
					
				}
				
				triggerOffsetCalc = false;
				triggerPulledBack = false;
				// The trigger returns through its local x, because a world x is only cached for
				// drag limits.
				trigger.transform.localPosition = new Vector3(localTriggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
				
					gripTouched = false;
					// Saves the grip's current angle so the next grip drag continues from it
					// instead of from 0.
					gripCurrent = gripExtend.transform.localEulerAngles.z;
					
				// Reactivates the colliders switched off during a magazine drag.
				otherColliders.SetActiveRecursively(true);
				magazineCollider.active = true;
				
				// A magazine dragged but not pulled free snaps back to its seated y, and its
				// collider shrinks back whether or not it is still seated.
				if (ammoControlTouched){
					if (ammoAttached){
						ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition, ammoTransform.localPosition.z);
					}
					magazineBoxCollider.size = new Vector3(.125f, .2f, .05f);
				}	
					ammoControlTouched = false;
				
				ammoAttaching = false;
			}
			
		}else{firstTouch = true;}
		}
		// While the finger stays down outside the menus, a new SlideTouch coroutine starts every
		// frame.
		if( Input.GetMouseButton(0) && firstTouch){
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
			
			if (!isSettingsMenu){
				StartCoroutine(SlideTouch());
		
			}
		}
	}
	
	/// <summary>
	/// Starts the next zoom step unless one is already animating; like the other tap handlers, it
	/// also calls SetNavigate(false) on the camera script.
	/// </summary>
	public virtual void CheckZoom () {
				if(GUIZoomButton.HitTest(fingerPos) && !zooming) {StartCoroutine(Zoom());cameraControlScript.SetNavigate(false);}
	}
	
	/// <summary>
	/// Resets time scale, stores GunSelection3 under LoadLevel, and loads the Loading scene.
	/// </summary>
	public virtual void CheckBackToGunSelection() {
		if(GUIControlSelectGun.HitTest(fingerPos)){
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}	
	}
	
	/// <summary>
	/// Runs a three-way zoom cycle and copies the new state to the camera script. Zoomed-out goes
	/// to normal. Zoomed-in goes to normal with no stock or silencer, or to zoomed-out when either
	/// is attached. Normal goes to zoomed-in. Each branch steps fieldOfView by 1 degree per
	/// .016*slowMoFactor s and then sets the exact final value.
	/// </summary>
	public virtual IEnumerator Zoom () {
		
		if (zoomedOut) {
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			cameraControlScript.zoomedNorm = true;
			cameraControlScript.zoomedIn = false;
			
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			
			if(stockActive || silenceActive)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
		    // From 27.75, the steps run down to 19.75, nine frames in all, before settling at the
		    // normal 18.25.
		    for (float i = 27.75f; i > 19; i-=1f)
		    {
		    mainCamera.fieldOfView = i;
		    cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(-.1f,0,viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
		    yield return new WaitForSeconds (.016f * slowMoFactor);
		    }
		    mainCamera.fieldOfView = 18.25f; 
		    zooming = false;
		}else if (zoomedIn){
			// With neither attachment, zoomed-in goes back to normal: field of view 9 to 17 in
			// nine steps, then 18.25.
			if((!stockActive&&!silenceActive))
			{
				zooming = true;
				zoomedIn = false;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				
				GUIZoomButton.texture = zoomButtonInactiveGUI;
				
				// This lerp factor is not divided by slowMoFactor, unlike the other branches.
				for(float i = 9;i<18;i+=1f)
				{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(0,0,viewDifferentOffset), Time.deltaTime * 25);
				yield return new WaitForSeconds (.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				
				zooming = false;
				
				}else{
					zooming = true;
					zoomedIn = false;
					zoomedOut = true;
					cameraControlScript.zoomedIn = false;
					cameraControlScript.zoomedNorm = false;
					cameraControlScript.zoomedOut = true;
					GUIZoomButton.texture = zoomButtonInactiveGUI;
					
					// The zoomed-out x target is -stockOffsetCamera without a silencer and +.1
					// with one.
					if (!silenceActive){
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
						
						for (float i = 9; i<27; i+=1f)
						{
						mainCamera.fieldOfView = i;
						cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3((0-stockOffsetCamera),0,viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
						yield return new WaitForSeconds (.016f * slowMoFactor);
						}
					}else{	
						for (float i = 9; i<27; i+=1f)
						{
						mainCamera.fieldOfView = i;
						cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3((0.1f),0,viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
						yield return new WaitForSeconds (.016f * slowMoFactor);
						}
						}if (silenceActive)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
						mainCamera.fieldOfView = 27.75f; 
						zooming = false;
				}
		}else{
					//Show zoomed in stuff
					if (isTutorialOn)ToggleTutorialObjects();
					
				// Zooming in from normal: field of view steps 18.2, 17.2 down to 10.2, nine
				// frames, then settles at 9.175.
				zooming = true;
				zoomedIn = true;
				cameraControlScript.zoomedIn = true;
	           	cameraControlScript.zoomedOut = false;
	           	cameraControlScript.zoomedNorm = false;
	            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
	           	GUIZoomButton.texture = zoomButtonActiveGUI;
				
				for (float i = 18.2f; i > 10; i-=1f)
    			{
    			mainCamera.fieldOfView = i;
    			cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(-.03f,.03f,viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
    			yield return new WaitForSeconds (.016f * slowMoFactor);
    			}
    			// The final fieldOfView assignments set the exact resting values that the stepped
    			// loops stop short of.
    			mainCamera.fieldOfView = 9.175f; 
    			zooming = false;
		}
    }
    
	/// <summary>
	/// Moves from normal to zoomed-out after the stock extends: field of view 18.25 to 26.25 in
	/// nine steps, then 27.75, with the camera eased toward x -.154.
	/// </summary>
	public IEnumerator StockZoom () {
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedNorm = false;
		cameraControlScript.zoomedOut = true;
		
		for (float i = 18.25f; i < 27; i+=1f)
    	{
    	mainCamera.fieldOfView = i;
    	cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(-.154f,0,viewDifferentOffset),Time.deltaTime*25);
    	yield return new WaitForSeconds (.016f * slowMoFactor);
    	}
    	mainCamera.fieldOfView = 27.75f; 
    	zooming = false;
	}
	
	/// <summary>
	/// The silencer counterpart of StockZoom, easing toward x +.118 instead.
	/// </summary>
	public IEnumerator SilenceZoom () {
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedNorm = false;
		cameraControlScript.zoomedOut = true;
		
		for (float i = 18.25f; i < 27; i+=1f)
    	{
    	mainCamera.fieldOfView = i;
    	cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3((0.118f),0,viewDifferentOffset),Time.deltaTime*25);
    	yield return new WaitForSeconds (.016f * slowMoFactor);
    	}
    	mainCamera.fieldOfView = 27.75f; 
    	zooming = false;
	}
	
	/// <summary>
	/// Besides slow motion, it also starts a reload when the reload control is tapped, with the
	/// same guards as CheckReloadButton, because the settings page dispatch does not call
	/// CheckReloadButton.
	/// </summary>
	public virtual void CheckSlowMo () {
		if(GUIControlReload.HitTest(fingerPos) && !needsBump && !gripTouched){
			cameraControlScript.SetNavigate(false);
			StartCoroutine(Reload());
		}

		if(slowMoGUI.HitTest(fingerPos)) {SlowMo(); cameraControlScript.SetNavigate(false);}
	}
	
	/// <summary>
	/// Toggles global slow motion. WaitForSeconds uses scaled time, so a wait of .016*slowMoFactor,
	/// which is .004 under .25 scale, still lasts .016 real seconds. animationFrameTime drops only
	/// to .01, which is .04 real seconds, so shells spin visibly slower.
	/// </summary>
	public virtual void SlowMo () {
		if (isSlowMo) {
			GetComponent<AudioSource>().PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
				
			GetComponent<AudioSource>().pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
				
			animationFrameTime = 0.016f;
				
		} else {
			GetComponent<AudioSource>().PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = .25f;
			slowMoGUI.texture = slowMo2DTexture;
			// Sets time scale, audio pitch, the camera script's speed and its touch pad factor
			// together.
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			GetComponent<AudioSource>().pitch = 0.75f;
			cameraControlScript.speed = 2;
				
			animationFrameTime = 0.01f;
		}
	}

	public virtual void CheckLimitedAmmo () {
		if(unlimitedAmmoGUI.HitTest(fingerPos)) {LimitAmmo(); cameraControlScript.SetNavigate(false);}
	}
	
	/// <summary>
	/// Toggles unlimited ammo. Turning it on also refills to 20; while it is on, UpdateClip puts
	/// the count back to 20 when it reaches 1.
	/// </summary>
	public virtual void LimitAmmo (){
			if (unlimitedAmmo) {
				GetComponent<AudioSource>().PlayOneShot(menuSound1);
				unlimitedAmmo = false;
				unlimitedAmmoGUI.texture = limitedAmmoTexture;
			}else{
				GetComponent<AudioSource>().PlayOneShot(menuSound2);
				unlimitedAmmo = true;
				unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
				ammo = 20;
				UpdateClip();
			}
	}
	
	public virtual void CheckThumbstick () {
		if(thumbstickControlGUI.HitTest(fingerPos)) {SetThumbstick(); cameraControlScript.SetNavigate(false);}
	}
	
	/// <summary>
	/// Flips the thumbstick direction, stores it as a float of 1 or -1 for Start to read next time,
	/// and passes it to the camera script.
	/// </summary>
	public virtual void SetThumbstick () {
				if (regularThumbstick) {
					GetComponent<AudioSource>().PlayOneShot(menuSound1);
					regularThumbstick = false;
					PlayerPrefs.SetFloat("thumbstickDirection",-1);
					cameraControlScript.thumbstickDirection = -1;
					thumbstickControlGUI.texture = invertedControlTexture;
				}else{
					GetComponent<AudioSource>().PlayOneShot(menuSound2);
					regularThumbstick = true;
					PlayerPrefs.SetFloat("thumbstickDirection",1);
					cameraControlScript.thumbstickDirection = 1;
					thumbstickControlGUI.texture = regularControlTexture;
				}
	}
    
	public virtual void CheckAccessories () {
		if(GUIControlAccessoriesTab.HitTest(fingerPos)) {ChooseAccessories(); cameraControlScript.SetNavigate(false);}
	}
	
	/// <summary>
	/// Switches the panel to the accessories page. isSettingsMenu stays true, which is what sends
	/// later taps to the accessories dispatch in Update.
	/// </summary>
	public virtual void ChooseAccessories() {
		isAccessoriesMenu = true;
		GetComponent<AudioSource>().PlayOneShot(menuSound2);
		
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		accessoriesMenuGUI.enabled = true;
		silencerAttachedGUI.enabled = true;
		scopeAttachedGUI.enabled = true;
		
	}
	
	public virtual void CheckSilencer() {
		if(silencerAttachedGUI.HitTest(fingerPos)) {ToggleSilencer(); cameraControlScript.SetNavigate(false);}
	}
	
	/// <summary>
	/// Toggles the silencer and updates the camera offsets shared with the camera script.
	/// </summary>
	public virtual void ToggleSilencer () {
			if (silenced == true) {
			silenced = false;
			silenceActive = false;
			silenceOffsetCamera = 0;
			cameraControlScript.silenceOffset = 0;
			cameraControlScript.silenceOffsetOut = 0;
			cameraControlScript.silenceActive = false;
				GetComponent<AudioSource>().PlayOneShot(menuSound1);
				
				silencer.renderer.enabled = false;
				silencerOS.renderer.enabled = false;
				
				innerBarrel.renderer.enabled = false;
				
				silencerAttachedGUI.texture = silencerDetachedTexture;
				
				// On removal with no stock, the camera leaves zoomed-out x: normal view eases
				// back, and both zoomed states run Zoom, which with no attachments returns to
				// normal. With the stock still on, the camera x is set directly to -.22.
				if (!stockActive){
				
					if (!zoomedIn && !zoomedOut)StartCoroutine(ReturnCamera());
					if (zoomedOut)StartCoroutine(Zoom());
					if (zoomedIn)StartCoroutine(Zoom());
					}else{
						float newX = -.22f;
						Vector3 modifyX = mainCamera.transform.position;
						modifyX.x = newX;
						mainCamera.transform.position = modifyX;
					}
					
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		} else {
			// Attaching shows the silencer only on the side being viewed, plus the inner barrel.
			silenced = true;
			silenceActive = true;
				if (isTutorialOn)ToggleTutorialObjects();
			silenceOffsetCamera = .1f;
			cameraControlScript.silenceOffset = .15f;
			cameraControlScript.silenceOffsetOut = .1f;
			cameraControlScript.silenceActive = true;
			
			
				GetComponent<AudioSource>().PlayOneShot(menuSound2);
				
				if (viewNormal){silencer.renderer.enabled = true;}else{silencerOS.renderer.enabled = true;}

				innerBarrel.renderer.enabled = true;
				
				silencerAttachedGUI.texture = silencerAttachedTexture;
				
				// From normal view, SilenceZoom moves to zoomed-out; from zoomed-in, Zoom does the
				// same because silenceActive is now true.
				if(!zoomedIn && !zoomedOut)
				{
				if (stockActive) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				StartCoroutine(SilenceZoom());
				}
				
				if (zoomedOut&&stockActive)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				if (zoomedIn)StartCoroutine(Zoom());
		}
	}
	
	public virtual void CheckScope() {
		if(scopeAttachedGUI.HitTest(fingerPos)) ToggleScope();	
	}
	
	/// <summary>
	/// Toggles the scope. Attaching folds both iron sights (front -90, rear 90) and disables their
	/// tap colliders, and marks them as down. Detaching only hides the scope and re-enables the
	/// colliders, so the next sight tap raises them.
	/// </summary>
	public virtual void ToggleScope () {
		if (scopeActive) {
			scopeActive = false;
				GetComponent<AudioSource>().PlayOneShot(menuSound1);
				scopeAttachedGUI.texture = detachedTexture;
				
				if (viewNormal){scope.renderer.enabled = false;}else{scopeOS.renderer.enabled = false;}
				
				RearSightControl.active = true;
				FrontSightControl.active = true;
		} else {
			scopeActive = true;
			rearSightUp = false;
			frontSightUp = false;
			
				GetComponent<AudioSource>().PlayOneShot(menuSound2);
				scopeAttachedGUI.texture = attachedTexture;
				
				if (viewNormal){scope.renderer.enabled = true;}else{scopeOS.renderer.enabled = true;}
				
				frontSight.transform.localEulerAngles = new Vector3(frontSight.transform.localEulerAngles.x,frontSight.transform.localEulerAngles.y,-90);
				rearSight.transform.localEulerAngles = new Vector3(rearSight.transform.localEulerAngles.x,rearSight.transform.localEulerAngles.y,90);
				
				RearSightControl.active = false;
				FrontSightControl.active = false;
		}
	}
	
	
	
	/// <summary>
	/// Shows the retracted or the extended grip on the side currently viewed, depending on
	/// gripActive.
	/// </summary>
	public virtual void CheckGrip() {
		if (gripActive){
			if (viewNormal){gripRetract.renderer.enabled = true;}else{gripRetractOS.renderer.enabled = true;}
			if (viewNormal){gripExtend.renderer.enabled = false;}else{gripExtendOS.renderer.enabled = false;}
		}else{
			if (viewNormal){gripExtend.renderer.enabled = true;}else{gripExtendOS.renderer.enabled = true;}
			if (viewNormal){gripRetract.renderer.enabled = false;}else{gripRetractOS.renderer.enabled = false;}
		}
	
	}
	
	/// <summary>
	/// Eases the camera toward the normal-view position for 31 steps of .016*slowMoFactor s.
	/// </summary>
	public virtual IEnumerator ReturnCamera () {
		for (int i = 1; i < 32; i++) 
		{
			cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(0,0,viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds (.016f * slowMoFactor);
        }
    }
    
	/// <summary>
	/// Starts a turn to the other side unless one is already in progress.
	/// </summary>
	public virtual void CheckOtherSide () {
		if (otherSideGUI.HitTest(fingerPos) && !movingToOtherSide)StartCoroutine(ToggleOtherSide());

	}
	
	/// <summary>
	/// Turns the view to the other side of the gun, or back. The flag blocks a second turn and
	/// slide drags until it finishes. Update first eases toward a raised midpoint (z 1.72, y .175).
	/// After .25 real seconds, renderers are swapped and the camera yaw is set to 180 or 0, then it
	/// eases to z 3.4 or 0.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide () {
			movingToOtherSide = true;
			if (viewNormal){
		    viewNormal = false;
		    viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = .175f;

			yield return new WaitForSeconds (.25f * slowMoFactor);
			
		   // Resets the model's local x rotation to 355 on every turn.
		   transform.localEulerAngles = new Vector3(355, transform.eulerAngles.y, transform.eulerAngles.z);
			gunBack.renderer.enabled = true;
			scopeOS.renderer.enabled = true;
			stockHolderOS.renderer.enabled = true;
			stockHolder2OS.renderer.enabled = true;
					
			gunBody.renderer.enabled = false;
			scope.renderer.enabled = false;
			slide.renderer.enabled = true;
			stockHolder.renderer.enabled = false;
			stockHolder2.renderer.enabled = false;
					
			if (varFireMode == 1) FireModeSemi.renderer.enabled = true;
			if (varFireMode == 2) FireModeSafe.renderer.enabled = true;
			if (varFireMode == 0) FireModeAuto.renderer.enabled = true;
			if(silenceActive) {silencerOS.renderer.enabled = true; silencer.renderer.enabled = false;}
			if(stockActive) {stockOS.renderer.enabled = true; stock.renderer.enabled = false;}
			
			if (scopeActive) {scopeOS.renderer.enabled = true; scope.renderer.enabled = false;}else{scopeOS.renderer.enabled = false;scope.renderer.enabled = false;}
			
			// A negative x scale mirrors the clip indicator for the reversed view.
			clipIndicator.transform.localScale = new Vector3(-.084f,.2812f,1);
			if (isTutorialOn)TutorialStep(tutorialStep);
			
			
			int newRotation = 180;
			Vector3 modifyRotation = mainCamera.transform.localEulerAngles;
			modifyRotation.y = newRotation;
			mainCamera.transform.localEulerAngles = modifyRotation;
			
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			
			// This wait is not multiplied by slowMoFactor, so under slow motion the flag stays up
			// for .8 real seconds.
			yield return new WaitForSeconds (.2f);
			
			movingToOtherSide = false;
			
			}else{
			// The return trip uses the same midpoint and then eases back to offset 0.
			viewNormal = true;
		    viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = .175f;

			yield return new WaitForSeconds (.25f * slowMoFactor);
			
		   transform.localEulerAngles = new Vector3(355, transform.eulerAngles.y, transform.eulerAngles.z);
			gunBack.renderer.enabled = false;
			scopeOS.renderer.enabled = false;
			stockHolderOS.renderer.enabled = false;
			stockHolder2OS.renderer.enabled = false;
					
			gunBody.renderer.enabled = true;
			slide.renderer.enabled = true;
			scope.renderer.enabled = true;
			stockHolder.renderer.enabled = true;
			stockHolder2.renderer.enabled = true;
			if (varFireMode == 1) FireModeSemiOS.renderer.enabled = true;
			if (varFireMode == 2) FireModeSafeOS.renderer.enabled = true;
			if (varFireMode == 0) FireModeAutoOS.renderer.enabled = true;
			if(silenceActive) {silencer.renderer.enabled = true; silencerOS.renderer.enabled = false ; }
			if(stockActive) {stock.renderer.enabled = true; stockOS.renderer.enabled = false ; }
			
			if (scopeActive) { scope.renderer.enabled = true; scopeOS.renderer.enabled = false; }else{scopeOS.renderer.enabled = false;scope.renderer.enabled = false;}
			
			if (isTutorialOn)TutorialStep(tutorialStep);
			
			clipIndicator.transform.localScale = new Vector3(.0847f,.2812f,1);
			
			int newRotation = 0;
			Vector3 modifyRotation = mainCamera.transform.localEulerAngles;
			modifyRotation.y = newRotation;
			mainCamera.transform.localEulerAngles = modifyRotation;
			
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			
			yield return new WaitForSeconds (.2f);
			
			movingToOtherSide = false;
			}
    }
	
	/// <summary>
	/// Cycles the selector auto (0), semi (1), safe (2), then back to auto. It shows the new
	/// position's models on both sides, hides the previous one, and updates the switch texture.
	/// </summary>
	public virtual void ToggleFireMode() {
		GetComponent<AudioSource>().PlayOneShot(menuSound1);
			
			int a = fireMode;
			varFireMode = 0;
			
			switch (a){
				case 0:
					fireMode = 1;
					varFireMode = 1;
					switchIndicator.texture = switchSemi;
					FireModeSemi.renderer.enabled = true;
					FireModeSemiOS.renderer.enabled = true;
					FireModeAuto.renderer.enabled = false;
					FireModeAutoOS.renderer.enabled = false;
				break;
				
				case 1:
					fireMode = 2;
					varFireMode = 2;
					switchIndicator.texture = switchSafe;
					FireModeSafe.renderer.enabled = true;
					FireModeSafeOS.renderer.enabled = true;
					FireModeSemi.renderer.enabled = false;
					FireModeSemiOS.renderer.enabled = false;
				break;
				
				case 2:
					fireMode = 0;
					varFireMode = 0;
					switchIndicator.texture = switchAuto;
					FireModeAuto.renderer.enabled = true;
					FireModeAutoOS.renderer.enabled = true;
					FireModeSafe.renderer.enabled = false;
					FireModeSafeOS.renderer.enabled = false;
             	break;
             	
             	default:
             break;
			}
	
	}
	
    /// <summary>
    /// On the main view, the gear opens settings unless settings are already open or a toggle is
    /// running. Inside accessories, the Settings tab asks ToggleSettings to go back to the settings
    /// page.
    /// </summary>
    public virtual void CheckSettings () {
    	if (!isAccessoriesMenu){
    		if(GUISettingsButton.HitTest(fingerPos) && !isSettingsMenu && !isBusy) StartCoroutine(ToggleSettings());
    	}else{
    		if(GUIControlSettingsTab.HitTest(fingerPos)){
    			backToSettings = true;
    			StartCoroutine(ToggleSettings());
    		}
    	}
	}
	
	/// <summary>
	/// Has three outcomes: from accessories it either closes everything or returns to settings
	/// (when backToSettings is set), from settings it closes, and from the main view it opens
	/// settings.
	/// </summary>
	public virtual IEnumerator ToggleSettings () {
			// StartCoroutine runs this body up to its yield at once, so isBusy and the menu flags
			// are already changed when the following checks in the same dispatch run. That is what
			// stops CheckSettings from reopening a menu that CheckCloseSettings just closed.
			isBusy = true;
			if (isSettingsMenu) {
				if ( isAccessoriesMenu && !backToSettings){
					GetComponent<AudioSource>().PlayOneShot(menuSound1);
				
						isSettingsMenu = false;
						isAccessoriesMenu = false;
						accessoriesMenuGUI.enabled = false;
						silencerAttachedGUI.enabled = false;
						scopeAttachedGUI.enabled = false;
					
						isSettingsMenu = false;
						GUISettingsButton.texture = settingsButtonInactiveGUI;
						settingsMenuGUI.enabled = false;
						slowMoGUI.enabled = false;
						unlimitedAmmoGUI.enabled = false;
						thumbstickControlGUI.enabled = false;
						
						otherSideGUI.enabled = true;
						topMenuGUI.enabled = false;
					
				}else if (isAccessoriesMenu && backToSettings){
					// Going back to settings restores the settings controls, hides the accessory
					// toggles, and consumes the backToSettings request.
					GetComponent<AudioSource>().PlayOneShot(menuSound2);
				
						isSettingsMenu = true;
						isAccessoriesMenu = false;
						silencerAttachedGUI.enabled = false;
						scopeAttachedGUI.enabled = false;
						GUISettingsButton.texture = settingsButtonActiveGUI;
						settingsMenuGUI.enabled = true;
						accessoriesMenuGUI.enabled = false;
						slowMoGUI.enabled = true;
						unlimitedAmmoGUI.enabled = true;
						thumbstickControlGUI.enabled = true;
						
						otherSideGUI.enabled = false;
						topMenuGUI.enabled = true;
						
						backToSettings = false;
						if(isTutorialOn)ToggleTutorialObjects();
				}else{
					GetComponent<AudioSource>().PlayOneShot(menuSound1);
				
						isSettingsMenu = false;
						GUISettingsButton.texture = settingsButtonInactiveGUI;
						settingsMenuGUI.enabled = false;
						slowMoGUI.enabled = false;
						unlimitedAmmoGUI.enabled = false;
						thumbstickControlGUI.enabled = false;
						
						otherSideGUI.enabled = true;
						topMenuGUI.enabled = false;
					
				}
			}else{
				GetComponent<AudioSource>().PlayOneShot(menuSound2);
			
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				silencerAttachedGUI.enabled = false;
				scopeAttachedGUI.enabled = false;
				GUISettingsButton.texture = settingsButtonActiveGUI;
				settingsMenuGUI.enabled = true;
				accessoriesMenuGUI.enabled = false;
				slowMoGUI.enabled = true;
				unlimitedAmmoGUI.enabled = true;
				thumbstickControlGUI.enabled = true;
				
				otherSideGUI.enabled = false;
				topMenuGUI.enabled = true;
				
				if(isTutorialOn)ToggleTutorialObjects();

			}
			// isBusy stays up for one frame, which also blocks firing during that frame.
			yield return null;
			isBusy = false;
    }

	/// <summary>
	/// &amp;&amp; binds before ||, so this closes either when settings are open and the tap is
	/// outside the panel and not on the select-gun control, or whenever the close control is hit.
	/// </summary>
	public virtual void CheckCloseSettings () {
		if (!settingsMenuGUI.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.HitTest(fingerPos) || GUIControlCloseMenu.HitTest(fingerPos)) StartCoroutine(ToggleSettings());
	}
	
	public virtual void CheckTutorial () {
		if (GUITutorialButton.HitTest(fingerPos)) ToggleTutorialObjects();
	}
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and shows the current step. Turning it off
	/// hides the text and arrow and fades out any trigger or slide hint still showing.
	/// </summary>
	public virtual void ToggleTutorialObjects () {
		if (!isTutorialOn){
			if (isSlowMo)SlowMo();
			isTutorialOn = true;
			tutorialText.enabled = true;
			
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			
			TutorialStep(tutorialStep);
	
				
		}else{
			isTutorialOn = false;
			
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			
			if(TutorialTrigger.enabled)StartCoroutine(FadeOut(TutorialTrigger));
				if(TutorialSlide.enabled)StartCoroutine(FadeOut(TutorialSlide));
			
			
		}
	}
	
	/// <summary>
	/// Eases the arrow's x toward arrowDestination every .016 s, for as long as the tutorial stays
	/// on step 1.
	/// </summary>
	public virtual IEnumerator AnimateArrow () {
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		
		arrowTransform = TutorialArrow.transform;
		
		arrowAnimating = true;
		while(tutorialStep == 1 && isTutorialOn){
			// Dividing by slowMoFactor offsets the smaller deltaTime under slow motion.
			float newX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
		
			Vector3 modifyX = arrowTransform.position;
			modifyX.x = newX;
			arrowTransform.position = modifyX;
			
			yield return new WaitForSeconds(.016f);
		
		}
		
		arrowAnimating = false;
	}
	
	/// <summary>
	/// Holds the trigger and shows the pressed texture. A fresh press copies the tap count, and a
	/// shot fires only if no settings toggle, reload or shot is in progress.
	/// </summary>
	public virtual void CheckFireButton () {
		if (GUIFireButton.HitTest(fingerPos)){
			if (!autoFireHold)currentTapReference = triggerTapReference;
			triggerHeldDown = true;
			GUIFireButton.texture = fireButtonActiveGUI;
			if (!isBusy && !isFiring) {
			FireFromButton();
		}
	}
	
	}
	
	/// <summary>
	/// Marks the .11 s after a release during which a new press does not refresh
	/// currentTapReference.
	/// </summary>
	public virtual IEnumerator AutoFireHold () {
		autoFireHold = true;
		yield return new WaitForSeconds(.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Handles a shot from the button or a shake. Safe mode returns before any round is used. Each
	/// shot uses one round while ammo is above 0, and a shot at 0 still fires but unchambers the
	/// gun. For example, racking from 20 leaves 19 in the magazine, and 20 shots fire in total.
	/// </summary>
	public virtual void FireFromButton () {
			
			if (!isBusy) {
				if (chambered) {
					if (fireMode != 2) FireGun();
					if (fireMode == 2) return;
					if (fireMode == 0) StartCoroutine(ConstantFireTimer());
						if (ammo == 0) {
							chambered = false;
						}
						if (ammo > 0) {
							ammo-=1;
							UpdateClip();}
						if(unlimitedAmmo && needsBump == true) chambered = false;
					// In auto mode, isFiring is held for .2 s, and ConstantFireTimer continues the
					// burst while the trigger stays held.
					if (fireMode == 0) StartCoroutine(triggerHold());
				} else {
					GetComponent<AudioSource>().PlayOneShot (emptyClick);
				}
				
			}
		}
		
		/// <summary>
		/// Waits .063 scaled seconds, about 16 shots per second, and continues auto fire only if no
		/// release has happened since the press.
		/// </summary>
		public virtual IEnumerator ConstantFireTimer () {
			yield return new WaitForSeconds(.063f);
			if (triggerTapReference == currentTapReference)CheckAutoFire();
		}
		
		/// <summary>
		/// Fires another automatic shot and schedules the next check, with the same round counting
		/// as FireFromButton. The chain stops once the trigger is let go or the gun is unchambered;
		/// an empty gun gives one click and no further checks.
		/// </summary>
		public virtual void CheckAutoFire () {
			if (triggerHeldDown){
			
			if (chambered) {
					FireGun();	
					StartCoroutine(ConstantFireTimer());
						if (ammo == 0) {
							chambered = false;
						}
						if (ammo > 0) {
							ammo-=1;
							UpdateClip();
						}
						if(unlimitedAmmo && needsBump)
							chambered = false;
				} else {
					GetComponent<AudioSource>().PlayOneShot (emptyClick);
				}
		
		
			}
		}
    
    /// <summary>
    /// Starts a reload when the reload control is tapped, unless a bump is pending or the grip is
    /// being dragged.
    /// </summary>
    public virtual void CheckReloadButton () {
    	if(GUIControlReload.HitTest(fingerPos) && !needsBump && !gripTouched){
    		cameraControlScript.SetNavigate(false);
    		StartCoroutine(Reload());
    	
    	}
    	
	}
	
	/// <summary>
	/// Refills the gun to 20 unless a settings toggle, reload or shot is in progress. If the
	/// magazine is still in, it plays ClipOut, waits .8 s, then plays ClipIn and waits .4 s. If a
	/// replacement is waiting, it plays InsertClip with a .1 s wait.
	/// </summary>
	public virtual IEnumerator Reload () {
		gettingAmmo = true;
			 if (!isBusy && !isFiring) {
				 isBusy = true;
				// The count is zeroed first, but the indicator is not refreshed until the refill
				// at the end.
				ammo = 0;
				if (!newAmmoOnScreen){
					ClipReleaseUp.renderer.enabled = true;
					ClipReleaseDown.renderer.enabled = false;
					
					ClipReleaseUpOS.renderer.enabled = true;
					ClipReleaseDownOS.renderer.enabled = false;
					
					gunBody.animation.Rewind("ClipOut");
					gunBody.animation.Play("ClipOut");
					GetComponent<AudioSource>().PlayOneShot (reload1);
				ammo = 0;
				
					yield return new WaitForSeconds (.8f);
					
					gunBody.animation.Rewind("ClipIn");
					gunBody.animation.Play("ClipIn");
					
					yield return new WaitForSeconds (.4f);
					GetComponent<AudioSource>().PlayOneShot (reload2);
				ClipReleaseUp.renderer.enabled = false;
				ClipReleaseDown.renderer.enabled = true;
				
				ClipReleaseUpOS.renderer.enabled = false;
				ClipReleaseDownOS.renderer.enabled = true;
				}else{
				
				gunBody.animation.Rewind("InsertClip");
				gunBody.animation.Play("InsertClip");

				yield return new WaitForSeconds (.1f);
				
				GetComponent<AudioSource>().PlayOneShot (reload2);
				
				ClipReleaseUp.renderer.enabled = false;
				ClipReleaseDown.renderer.enabled = true;
				
				ClipReleaseUpOS.renderer.enabled = false;
				ClipReleaseDownOS.renderer.enabled = true;
				
				}
				
				#region Make Ammo
				// Whichever path ran, the magazine ends seated and visible, with no replacement
				// pending.
				newAmmoOnScreen = false;
				ammoOnscreen = true;
				ammoNeedsGuiding = false;
				newAmmoTouchedOnce = false;
				ammoAttached = true;
				magazineCollider.active = true;
				clipFull.active = true;
				#endregion
				
				isBusy = false;
				ammo = 20;
				UpdateClip();
				
				// The tutorial asks for a slide pull if nothing is chambered and for a shot
				// otherwise.
				if (!chambered)
					TutorialStep(1);
				else
					TutorialStep(3);
			}
			
			gettingAmmo = false;
    }
	
	/// <summary>
	/// Offers a replacement magazine: it plays a sound, enlarges the magazine collider, plays
	/// ClipAppear after 1 s, and .5 s later marks the new magazine ready to be dragged.
	/// </summary>
	public virtual IEnumerator GetNewAmmo () {
		gettingAmmo = true;
		GetComponent<AudioSource>().PlayOneShot(reload3);
		clipIndicator.enabled = true;
		magazineBoxCollider.size = new Vector3(.125f, .3f, .1f);
		yield return new WaitForSeconds(1);
		gunBody.animation.Play("ClipAppear");
		yield return new WaitForSeconds(.5f);
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
    }
    
	/// <summary>
	/// Refills to 20 and plays the bump animation, using the top-lock variant when the slide is
	/// held locked.
	/// </summary>
	public IEnumerator Bump () {
		ammo = 20;
		UpdateClip();
		GetComponent<AudioSource>().PlayOneShot (reload3);
		if (!topLock){
		gunBody.animation.Rewind ("Bump");
		gunBody.animation.Play("Bump");
		}else{gunBody.animation.Rewind ("BumpToplock");
		gunBody.animation.Play ("BumpToplock");}
		yield return new WaitForSeconds (.3f);
	}
	
	/// <summary>
	/// Raycasts up to 5 units from the touch and acts on the collider's name; it does nothing while
	/// a shot is in progress. Sight taps toggle between 0 and ±90 degrees and are ignored while the
	/// scope is attached.
	/// </summary>
	public virtual void CheckColliders  () {
		if (!isFiring){
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast (ray, out hit, 5)) {
        	
			if (hit.collider.name == "SelectorSwitchControl") ToggleFireMode();
			if (hit.collider.name == "RearSightControl" && !scopeActive){
				if(rearSightUp){
				rearSight.transform.localEulerAngles = new Vector3(rearSight.transform.localEulerAngles.x,rearSight.transform.localEulerAngles.y,90); 
				rearSightUp = false; GetComponent<AudioSource>().PlayOneShot(sights);}else{rearSight.transform.localEulerAngles = new Vector3(rearSight.transform.localEulerAngles.x,rearSight.transform.localEulerAngles.y,0);rearSightUp = true;GetComponent<AudioSource>().PlayOneShot(sights);}
			}
			if (hit.collider.name == "FrontSightControl" && !scopeActive){
				if(frontSightUp){
				frontSight.transform.localEulerAngles = new Vector3(frontSight.transform.localEulerAngles.x,frontSight.transform.localEulerAngles.y,-90);
				frontSightUp = false;GetComponent<AudioSource>().PlayOneShot(sights);}else{frontSight.transform.localEulerAngles = new Vector3(frontSight.transform.localEulerAngles.x,frontSight.transform.localEulerAngles.y,0);frontSightUp = true;GetComponent<AudioSource>().PlayOneShot(sights);}
			}
			
			
			if (hit.collider.name == "StockControl"){
				// Extending the stock sets the shared camera offsets, then moves to zoomed-out:
				// StockZoom from normal, or Zoom from zoomed-in, which goes to zoomed-out now that
				// stockActive is true.
				if(stockState == 0 && !isFiring){
					
				gunBody.animation.Play("StockExtend");
				gunBody.animation.Rewind("StockExtend");
					
					if (isTutorialOn)ToggleTutorialObjects();
						
					stockState = 1;
					stockActive = true;
					
					stockOffsetCamera = .15f;
					cameraControlScript.stockOffset = -.29f;
					cameraControlScript.stockOffsetOut = -.15f;
					cameraControlScript.stockActive = true;
					
						if (!zoomedIn && !zoomedOut)StartCoroutine(StockZoom());
						if (zoomedIn)StartCoroutine(Zoom());
						if (silenceActive)cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
					
				}else if(stockState == 1 && !isFiring){
					
				// Retracting with no silencer returns the camera to normal view. With the silencer
				// on and zoomed out, it only sets the camera x to .1.
				gunBody.animation.Play("StockRetract");
				gunBody.animation.Rewind("StockRetract");
					
					stockState = 0;
					stockActive = false;
						
					stockOffsetCamera = 0;
					cameraControlScript.stockOffset = 0;
					cameraControlScript.stockOffsetOut = 0;
					cameraControlScript.stockActive = false;
					
					if(!silenceActive){
					
					if (!zoomedIn && !zoomedOut){cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
					StartCoroutine(ReturnCamera());}
					if (zoomedOut)StartCoroutine(Zoom());
						if (zoomedIn)StartCoroutine(Zoom());
					}else{
					
					
					if (zoomedOut){
					
					float newX = .1f;
						Vector3 modifyX = cameraTransform.position;
						modifyX.x = newX;
						cameraTransform.position = modifyX;
						cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
						}
					}
				}
			}
			// Tapping the magazine release starts the same Reload as the on-screen control.
			if (hit.collider.name == "MagazineReleaseControl"){
				StartCoroutine(Reload());
			}
			
			// Tapping the trigger fires only outside zoomed-in view; when zoomed in, the trigger
			// must be dragged in SlideTouch. Round counting matches FireFromButton, but semi mode
			// also holds isFiring for .08 s.
			if (hit.collider.name == "TriggerControl" && !zoomedIn){
				triggerHeldDown = true;
				cameraControlScript.SetNavigate(false);
					if (!autoFireHold)currentTapReference = triggerTapReference;
			if (!isBusy) {
				if (chambered) {
					if (fireMode != 2) FireGun();
						// In safe mode this return leaves CheckColliders entirely.
						if (fireMode == 2) return;
					if (fireMode == 0)	StartCoroutine(ConstantFireTimer());
						if (ammo == 0) {
							chambered = false;
						}
						if (ammo > 0) {
							ammo-=1;
							UpdateClip();
						}
						if(unlimitedAmmo && needsBump == true)
							chambered = false;
					
					if (fireMode == 0)	StartCoroutine(triggerHold());
								else	StartCoroutine(SlowTriggerHold());
					
				} else {
					GetComponent<AudioSource>().PlayOneShot (emptyClick);
				}
				
			}
			}
   		}
   		}
	}//END CheckFire
	
	    	
	/// <summary>
	/// Plays the Fire animation, starts shell ejection, and triggers the muzzle flash or the
	/// silenced sound. When the tutorial is on, it also fades the trigger hint, and an empty
	/// magazine moves the tutorial to step 4.
	/// </summary>
	public virtual void FireGun () {
    	if(isTutorialOn && !firstBulletFired){firstBulletFired = false; StartCoroutine(FadeOut(TutorialTrigger));}
    	if(ammo == 0) TutorialStep(4);
    	
    	gunBody.animation.Rewind("Fire");
    	gunBody.animation.Play("Fire");
		StartCoroutine(EjectShell());
		Flash();	
    }
    
    /// <summary>
    /// Ejects a pooled shell .065 scaled seconds after the shot, then plays a landing sound .5 to
    /// 1.0 s later from the next pooled source.
    /// </summary>
    public virtual  IEnumerator EjectShell () {
    	yield return new WaitForSeconds(.065f);
		GameObject ejectedShell ;
		// Picks the shell matching the round-robin index, with shell8 as the default.
		switch (ejectShellReference){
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
			case 9:
			ejectedShell = shell9;
			break;
			case 10:
			ejectedShell = shell10;
			break;
			case 11:
			ejectedShell = shell11;
			break;
			case 12:
			ejectedShell = shell12;
			break;
			case 13:
			ejectedShell = shell13;
			break;
			case 14:
			ejectedShell = shell14;
			break;
			default:
			ejectedShell = shell8;
			break;
			
		}
		// Resets the atlas offset to the first column before the Eject animation restarts.
		ejectedShell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f, 0));
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		// Advances the index 1 to 14: 5 becomes 6, and 14 becomes 0 and then 1.
		ejectShellReference %=14;
		ejectShellReference ++;
		
		// Random.Range with int arguments excludes the maximum, so under slow motion spinSpeed is
		// 0 or 1 with equal chance, and the fast spin is chosen half the time.
		var spinSpeed = 0;
		if(isSlowMo)spinSpeed = Random.Range(0,2);
		
		
		if (spinSpeed == 0) {StartCoroutine(ShellSpin(ejectedShell,1));}else{StartCoroutine(ShellSpinFast(ejectedShell));}
		// Gives 0 to 5, so the extra delay is 0, .1, ... .5 s.
		float waitTime = Random.Range(0,6);
		waitTime /=10;
		yield return new WaitForSeconds(.5f + waitTime);
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
			shellSoundEmitter ++;
			if (shellSoundEmitter == shellSoundMaker.Length)
				shellSoundEmitter = 0;
    }
    
	/// <summary>
	/// Animates the shell by stepping a texture atlas whose columns are .125 wide and rows .0625
	/// tall. Rows 0 to 3 play across columns 1 to 7, then rows 4 to 7, which is 56 frames of
	/// animationFrameTime each, about .9 scaled seconds at .016.
	/// </summary>
	public virtual IEnumerator ShellSpin (GameObject shell, int fast) {
			yield return new WaitForSeconds(.02f);
			float j = 1;		
		for (j = 1; j < 8; j++) {	
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*j, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*j, -.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*j, -.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*j, -.1875f));
			yield return new WaitForSeconds(animationFrameTime);
		}
			
		for (j = 1; j < 8; j++) {	
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*j, -.25f));
			yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*j, -.3125f));
			yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*j, -.375f));
			yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*j, -.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}	
    }
    
    /// <summary>
    /// Plays the same atlas twice over but uses every other row, so it shows 56 frames as well and
    /// the shell appears to turn twice as fast.
    /// </summary>
    public virtual IEnumerator ShellSpinFast (GameObject shell) {
			int p = 0;
		for (p = 0; p < 2; p++) {
			float i = 1;		
			for (i = 1; i < 8; i++) {	
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*i, -.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			for (i = 1; i < 8; i++) {	
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*i, -.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*i, -.375f));
				yield return new WaitForSeconds(animationFrameTime);	
			}
		}
    }
	
	/// <summary>
	/// Shows the texture for ammo 0 to 20; any other value leaves the indicator unchanged. With
	/// unlimitedAmmo, reaching 1 shows ammo1 and sets the count back to 20.
	/// </summary>
	public virtual void UpdateClip () {
		switch(ammo){
			case 0:
			clipIndicator.texture = ammo0;
			break;
			
			case 1:
			clipIndicator.texture = ammo1;
			if (unlimitedAmmo) {ammo = 20;}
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
			
			default:
			break;
		
		}
	}
	
	
	    
	    /// <summary>
	    /// With the silencer, plays only the silenced clip on the main AudioSource and shows no
	    /// flash. Without it, the flash animation restarts from frame 0 and the shot sound goes to
	    /// the next pooled source.
	    /// </summary>
	    public virtual void Flash () {
	    	if (silenced == true) {
				GetComponent<AudioSource>().PlayOneShot (silencedGunShot);
			} else {
				newMuzzleFlash.active = true;
				newMuzzleAnimationScript.animationIndex = 0;
				soundMaker[soundEmitter].Stop();
					soundMaker[soundEmitter].Play();
					soundEmitter ++;
					if (soundEmitter == soundMaker.Length)
						soundEmitter = 0;
			}
	    
	    }
	    
    /// <summary>
    /// Throws out a live round from a pool of 7, cycling the index from 1 to 7 the same way as
    /// EjectShell, and plays the full-round sound .5 to 1.0 s later.
    /// </summary>
    public virtual IEnumerator EjectBullet () {
		
		GameObject ejectedBullet = null; 
		
			switch (ejectBulletReference){
				case 1:
				ejectedBullet = bullet1;
				break;
				case 2:
				ejectedBullet = bullet2;
				break;
				case 3:
				ejectedBullet = bullet3;
				break;
				case 4:
				ejectedBullet = bullet4;
				break;
				case 5:
				ejectedBullet = bullet5;
				break;
				case 6:
				ejectedBullet = bullet6;
				break;
				case 7:
				ejectedBullet = bullet7;
				break;
				default:
				break;
			}
			
		ejectedBullet.active = true;
		ejectedBullet.animation.Rewind("Eject");
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference %=7;
		ejectBulletReference ++;
		
		
		int spinSpeed = 0;
		if(isSlowMo)spinSpeed = Random.Range(0,2);
		
		
		// Under slow motion there is an equal chance that the bullet gets no spin animation at
		// all.
		if (spinSpeed == 0) {StartCoroutine(ShellSpin(ejectedBullet,1));}
		
		float waitTime = Random.Range(0,6);
		waitTime /=10;
		yield return new WaitForSeconds(.5f + waitTime);
		GetComponent<AudioSource>().PlayOneShot (shellFull);
   	}
	
    /// <summary>
    /// Steps an 8 by 8 atlas grid. The first pass covers all 8 rows with a column step of 1+fast;
    /// with fast 1, that is columns 0, 2, 4 and 6. A second pass covers 6 rows using every other
    /// column.
    /// </summary>
    public virtual IEnumerator BulletSpin (GameObject bullet,int fast) {
    	yield return new WaitForSeconds(.02f);
			float j = 0;		
			for (j = 0; j < 8; j++) {	
				float i = 0;		
				for (i = 0; i < 8; i+=(1+fast)) {	
					bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*i, j*-.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
			}
			for (j = 0; j < 6; j++) {	
				float i = 0;		
				for (i = 0; i < 8; i+=2) {	
					bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f*i, j*-.0625f));
					yield return new WaitForSeconds(animationFrameTime);
				}
			}
    }
    
    /// <summary>
    /// Holds isFiring for .2 scaled seconds after an automatic shot.
    /// </summary>
    public virtual IEnumerator triggerHold () {
		isFiring = true;
		yield return new WaitForSeconds (.2f);
		isFiring = false;
    }
    
    /// <summary>
    /// The semi-auto hold is only .08 s, so single shots can follow each other sooner.
    /// </summary>
    public virtual IEnumerator SlowTriggerHold () {
		isFiring = true;
		yield return new WaitForSeconds (.08f);
		isFiring = false;
    }
    
    public virtual void SetFilteredTexture (Texture2D newTexture) {
	}
    
    public virtual void CheckSlide () {
	}
	
	public virtual void ToggleFilteredTexture () {
	}
	
	/// <summary>
	/// Runs once per held frame and raycasts from the finger, so a part keeps following the drag
	/// only while the ray still hits its collider. The grip and trigger branches keep their
	/// per-drag latches until release.
	/// </summary>
	public virtual IEnumerator SlideTouch () {
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast (ray, out hit, 5)) {
	    
	    	if (hit.collider.name == "SlideControl" && !movingToOtherSide) {
	    	
	    			cameraControlScript.SetNavigate(false);
	    			      // record the firstTouch delta
                        	if (!slideOffsetCalc){
                        		// The first hit of a drag stores the start x, so movement is
                        		// measured relative to where the finger began.
                        		slideOffset = hit.point.x;
                        		slideOffsetCalc = true;
                        	}
                            
                            slideCalc = slideReturnPosition + hit.point.x - slideOffset;
                            // The slide moves only backward, strictly between -.4 and its rest.
                            // For example, with rest .1, a drag from .3 to .0 gives -.2 and moves
                            // it; Update reacts once this passes -.36.
                            if (!(slideCalc <= -.4f) && !(slideCalc >= slideReturnPosition)){
                            slide.transform.position = new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);
                            }
                            
                            // Set even when the computed position is out of range, so the release
                            // still resets the slide.
                            userSliding = true;
                        } //END HIT
                        
                if (hit.collider.name == "MagazineControl" && !zoomedIn){
                
                	// The first magazine hit records the start point, disables the other
                	// colliders, enlarges this collider for easier dragging, and marks a waiting
                	// replacement as touched.
                	if (!ammoControlTouched){
	                	ammoControlTouched = true;
	                	ammoControlOriginalPosition = hit.point.y;
	                	ammoControlOriginalPositionX = hit.point.x;
	                	otherColliders.SetActiveRecursively( false );
	                	if (newAmmoOnScreen)newAmmoTouchedOnce = true;
	                	
	                	magazineBoxCollider.size = new Vector3(.3f, .3f, .05f);
	                	}
                
                	ammoControlCurrentPosition = hit.point.y;
                	ammoControlCurrentPositionX = hit.point.x;
                	
                	// The drag deltas are scaled by 10 into local units; x is negated to match the
                	// local axis direction.
                	ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
                	ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) *-10;
                    
                    if (ammoAttached && !ammoAttaching){
                    	// A seated magazine follows only a downward drag. Past -.44, which is a
                    	// finger drop of more than .044, it pops free and the magazine count goes
                    	// to 0, although a chambered round stays chambered.
                    	if (ammoControlOffset <= 0)ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
                    	if (!(ammoControlOffset >= -.44f) && ammoAttached){
                    		ClipReleaseUp.renderer.enabled = true;
							ClipReleaseDown.renderer.enabled = false;
								
							ClipReleaseUpOS.renderer.enabled = true;
							ClipReleaseDownOS.renderer.enabled = false;
                    		ammoAttached = false;
                    		ammo = 0;
		
							GetComponent<AudioSource>().PlayOneShot (reload1);
                    	}
                    }else{
	                    // A freed magazine that is still visible follows the vertical drag until
	                    // it is released and falls.
	                    if (ammoOnscreen && !ammoAttaching && !ammoAttached)ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
                    
                    	if (newAmmoOnScreen){
	                    	// The replacement follows the drag in both axes and tilts by (y + .7)
	                    	// * 10 degrees; at its spawn y of -1.66 that is -9.6 degrees.
	                    	ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
	                    	ammoTransform.localEulerAngles = new Vector3(ammoTransform.localEulerAngles.x, ammoTransform.localEulerAngles.y, (ammoTransform.localPosition.y + .7f) * 10);
	                    	Vector3 ammoPosition = ammoTransform.localPosition;
	                    	// The replacement snaps in inside the window x -.6 to -.16 and y -3.2
	                    	// to -2.2. From the spawn point (1.64, -1.66), that needs a finger
	                    	// move of .18 to .224 in x and -.054 to -.154 in y.
	                    	if (ammoPosition.x > -.6f && ammoPosition.x < -.16f && ammoPosition.y < -2.2f && ammoPosition.y > -3.2f && !ammoAttached){
	                    		ammoAttaching = true;
		
								GetComponent<AudioSource>().PlayOneShot (reload2);
		
								gunBody.animation.Play("InsertClip");
								ammo = 20;
								magazineBoxCollider.size = new Vector3(.125f, .2f, .05f);
								ClipReleaseUp.renderer.enabled = false;
								ClipReleaseDown.renderer.enabled = true;
								
								ClipReleaseUp.renderer.enabled = false;
								ClipReleaseDown.renderer.enabled = true;
								UpdateClip();
								
	                    		ammoAttached = true;
	                    		ammoOnscreen = true;
	                    		newAmmoOnScreen = false;
	                    		ammoNeedsGuiding = false;
	                    		newAmmoTouchedOnce = false;
	                    		// This wait only delays the end of this coroutine; a new
	                    		// SlideTouch still starts every held frame.
	                    		yield return new WaitForSeconds(.5f);
	                    	}
	                   	}
                   	}
                } //END HIT
                
                // Once a grip drag starts, it continues on any later hit, even off the grip
                // collider, until release clears gripTouched.
                if (hit.collider.name  == "GripControl" || gripTouched) {
                
                	if (!gripTouched){
                	gripTouched = true;
                	gripOriginal = hit.point.x;
                	gripExtend.renderer.enabled = true;
					gripExtendOS.renderer.enabled = true;
						
					gripRetract.renderer.enabled = false;
					gripRetractOS.renderer.enabled = false;
					
                	}
                    // The angle is clamped to 0 to 90. Moving the finger toward -x folds the grip
                    // further.
                    gripOffset = gripCurrent - ((hit.point.x - gripOriginal) * 1200);
                    
			    	gripExtend.transform.localEulerAngles = new Vector3(gripExtend.transform.localEulerAngles.x,gripExtend.transform.localEulerAngles.y,Mathf.Clamp(gripOffset,0, 90));
			    	
			    	// Past 87 degrees the extended grip is hidden and the retracted model is
			    	// shown.
			    	if (gripExtend.transform.localEulerAngles.z > 87 && !gripSnap) {
			    		gripSnap = true;
			    		gripExtend.renderer.enabled = false;
						gripExtendOS.renderer.enabled = false;
						
						gripRetract.renderer.enabled = true;
						gripRetractOS.renderer.enabled = true;
						gripSnap = false;
                    }
					
			    } //END HIT
			    
			    if (hit.collider.name == "TriggerControl" && zoomedIn){
				    			cameraControlScript.SetNavigate(false);
			    			      // record the firstTouch delta
		                        	if (!triggerOffsetCalc){
		                        		// When zoomed in, the trigger is dragged instead of
		                        		// tapped, and the start x is latched once per drag.
		                        		triggerOffset = hit.point.x;
		                        		triggerOffsetCalc = true;
		                        	}
		                            
		                            triggerCalc = triggerReturnPosition + ((hit.point.x - triggerOffset) * .5f);
		                            // The trigger moves at half the finger speed, only backward,
		                            // and stops short of -.052.
		                            if (!(triggerCalc <= -.052f) && !(triggerCalc >= triggerReturnPosition)){
		                            trigger.transform.position = new Vector3(triggerCalc, trigger.transform.position.y, trigger.transform.position.z);
		                            }
		                          	
		                            // Fires once per pull when the trigger passes -.05; the latch
		                            // resets on release. For example, with rest -.02 and a finger
		                            // moving from .10 to .03, the value is -.055, which fires even
		                            // though the trigger does not move that frame.
		                            if (!(triggerCalc >= -.05f) && !triggerPulledBack){
		                            	triggerPulledBack = true;
		                            	triggerHeldDown = true;
		                            	if (!autoFireHold)currentTapReference = triggerTapReference;
									if (!isBusy) {
										if (chambered) {
										if (fireMode != 2) FireGun();
										// In safe mode, yield break ends this SlideTouch run, and
										// the trigger drag is not flagged for that frame.
										if (fireMode == 2) yield break;
											if (fireMode == 0)	StartCoroutine(ConstantFireTimer());
												if (ammo == 0) {
													chambered = false;
												}
												if (ammo > 0) {
													ammo-=1;
													UpdateClip();
												}
												if(unlimitedAmmo && needsBump == true)
													chambered = false;
											
											if (fireMode == 0)	StartCoroutine(triggerHold());
														else	StartCoroutine(SlowTriggerHold());
											
									} else {
										GetComponent<AudioSource>().PlayOneShot (emptyClick);
										}
		                            }
		                            }
		                            
		                            triggerSliding = true;
			    } //END HIT
            	
	}//END RAYCAST
}

	
	/// <summary>
	/// Records the step and shows its text. Step 1 places the arrow for the current side, mirrors
	/// it with a negative x scale on the other side, and fades it in and animates it. Step 2 fades
	/// the arrow and slide hints. Step 3 shows the trigger hint only with no stock or silencer.
	/// Steps 4 and 5 change the text only.
	/// </summary>
	public virtual void TutorialStep (int newStep) {
		tutorialStep = newStep;
		switch (tutorialStep){
			case 1:
			tutorialText.texture = tutorialStep1;
			
			 if (viewNormal) {TutorialArrow.transform.position = new Vector3(.201f, .682f, -1f);
			 	float newScale = .0652f;
						Vector3 modifyScale = TutorialArrow.transform.localScale;
						modifyScale.x = newScale;
						TutorialArrow.transform.localScale = modifyScale;
			 	arrowDestination = -.005f; }else{TutorialArrow.transform.position = new Vector3(.723f, .682f, -1f);
						float newScale = -.0652f;
						Vector3 modifyScale = TutorialArrow.transform.localScale;
						modifyScale.x = newScale;
						TutorialArrow.transform.localScale = modifyScale;
			 	arrowDestination = .916f; }
			 
			 // The arrow fades in only if hidden, and only one AnimateArrow loop runs at a time.
			 if (isTutorialOn) {if(!TutorialArrow.enabled)StartCoroutine(FadeIn(TutorialArrow));
									 	if (!arrowAnimating)StartCoroutine(AnimateArrow());}
			break;
			
			case 2:
			tutorialText.texture = tutorialStep2;
			
			if(isTutorialOn){if(TutorialArrow.enabled)StartCoroutine(FadeOut(TutorialArrow));
				if(TutorialSlide.enabled)StartCoroutine(FadeOut(TutorialSlide));}
			
			break;
			
			case 3:
			
			tutorialText.texture = tutorialStep3;
			
			// Step 3 places the trigger hint per side.
			if (!stockActive && !silenced){
			 if (viewNormal) {TutorialTrigger.transform.position = new Vector3(.503f, .472f, 0f);}else{TutorialTrigger.transform.position = new Vector3(.494f, .472f, 0f);}
			if (isTutorialOn && !TutorialTrigger.enabled)StartCoroutine(FadeIn(TutorialTrigger));
				}
			break;
			
			
			case 4:
			tutorialText.texture = tutorialStep4;
			break;
			
			case 5:
			tutorialText.texture = tutorialStep5;
			break;
			
			default:
			break;
		}
	}
	
	/// <summary>
	/// Raises alpha from 0 to .5 in steps of .025, one step per frame, about 20 frames, then sets
	/// exactly .5 to absorb float drift.
	/// </summary>
	public virtual IEnumerator FadeIn (GUITexture fadeIn) {
		var tempColor = fadeIn.color;
		tempColor.a = 0;
				fadeIn.color=tempColor;
		fadeIn.enabled = true;
		
		for (float i = 0;i< .5f;i+=.025f){
			var tempColor2 = fadeIn.color;
				tempColor2.a = i;
				fadeIn.color=tempColor2;
			yield return null;
		}
		var tempColor3 = fadeIn.color;
				tempColor3.a = .5f;
				fadeIn.color=tempColor3;
	}
	
	/// <summary>
	/// Lowers alpha from .5 over about 20 frames, disables the texture, and restores alpha .5, so
	/// showing it later by enabling it directly gives full opacity again.
	/// </summary>
	public virtual IEnumerator FadeOut (GUITexture fadeOut) {
		for (float i = .5f;i>0;i-=.025f){
			var tempColor = fadeOut.color;
				tempColor.a = i;
				fadeOut.color=tempColor;
			yield return null;
		}
		
		fadeOut.enabled = false;
		var tempColor3 = fadeOut.color;
				tempColor3.a = .5f;
				fadeOut.color=tempColor3;
	}
    	
    /// <summary>
    /// Finds MP7CameraControl on the main camera and AnimatedTextureUV on the muzzle flash, then
    /// hides the flash until Flash shows it.
    /// </summary>
    public virtual void Main () {
    	cameraControlScript = (mainCamera.GetComponent(typeof(MP7CameraControl)) as MP7CameraControl);
    	
    	newMuzzleAnimationScript = (newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV);
    	newMuzzleFlash.active = false;
    }
}
