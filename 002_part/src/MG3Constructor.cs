/*
 * Simulates a belt-fed machine gun on a touch screen. One component reads taps, drags, keys and
 * accelerometer shakes, moves the gun parts and the camera, and plays the matching sounds and
 * animations. Each frame, Update sends new taps to the Check* hit tests for whichever menu is open
 * and held drags to SlideTouch. It also runs the falling ammo box, the settling belt and the slide
 * state rules. A trigger pull goes through FireFromButton or CheckColliders into PrepFireGun and
 * FireGun, and ConstantFireTimer repeats CheckAutoFire while the same tap is held. Coroutines
 * share flags such as isBusy, isFiring, hammerSoundHasTriggered and chambered, and slowMoFactor
 * scales their waits so effects keep their real-time length when Time.timeScale drops.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class MG3Constructor : MonoBehaviour {
public GameObject gunBody;
public GameObject gunFront;
   public GameObject gunBack;
   public GameObject slidePull;
   public GameObject slideRest;
   public GameObject knife;
   
   public GameObject innerBarrel;
   public GameObject chamber;
   
   public GameObject leftLeg;
   public GameObject rightLeg;
   public GameObject leftLegOtherSide;
   public GameObject rightLegOtherSide;
   public GameObject leftLegUp;
   public GameObject rightLegUp;
   public GameObject leftLegUpOtherSide;
   public GameObject rightLegUpOtherSide;
   public GameObject cover;
   public GameObject coverOtherSide;
   public GameObject coverJoint;
   public GameObject coverJointOtherSide;
   public GameObject trigger;
   public GameObject triggerOtherSide;
   public GameObject sight;
   public GameObject ammoBox;
   public GameObject ammoBoxOtherSide;
   public GameObject ammoChain;
   public GameObject ammoChainBottom;
   public GameObject ammoLid;
   public GameObject ammoChainFrame1;
   public GameObject ammoChainFrame2;
   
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
   /// <summary>
   /// Sight leaf angle in degrees, from 0 to 90, saved when a finger is lifted; each new sight drag
   /// in SlideTouch adds its travel to this value.
   /// </summary>
   public float sightsCurrent = 0;
   
   public Camera mainCamera;
   /// <summary>
   /// Screen position of the latest press; every Check* hit test uses it rather than the live mouse
   /// position.
   /// </summary>
   Vector3 fingerPos; 
   
   /// <summary>
   /// Stays false until the first release after load, so the press that was already down when the
   /// scene started is swallowed; presses, drags and the back and menu keys are ignored until then.
   /// </summary>
   public bool firstTouch;
   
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
   /// Current tutorial step, 1 to 7. TutorialStep records it even while the tutorial is hidden, so
   /// turning the tutorial on resumes at the step the gun is in.
   /// </summary>
   public int tutorialStep = 1;
   public bool isTutorialOn;
   public bool arrowAnimating;
   /// <summary>
   /// Screen x that the tutorial arrow glides toward in AnimateArrow; TutorialStep(1) sets it for
   /// each view side.
   /// </summary>
   public float arrowDestination;
   public bool firstBulletFired;
   public Transform cameraTransform;
   
   public GUITexture clipIndicator;

   /// <summary>
   /// Press, release and drag positions in whole pixels, recorded by Update.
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
   
   
   public AudioClip gunShot;
   public AudioClip sightClick;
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

   public bool triggerHeldDown;
   /// <summary>
   /// True for 0.11 s after each release. While it is set, a new press keeps the previous
   /// currentTapReference, so that press cannot start an automatic burst.
   /// </summary>
   public bool autoFireHold;
   public bool sightsTouched;
   public float sightsOriginal;
  
   public bool isSettingsMenu;
    public bool isAccessoriesMenu;
    public bool isSwiping;
   /// <summary>
   /// Set for 0.2 s by triggerHold after each trigger pull. It blocks another pull from the fire
   /// button, the on-gun trigger collider or a shake.
   /// </summary>
   public bool isFiring = false;
   /// <summary>
   /// Set for one frame by ToggleSettings and while Reload waits for the lid. It blocks firing,
   /// every drag in SlideTouch and reopening the settings menu.
   /// </summary>
   public bool isBusy;
   public bool userSliding = false;
   public bool triggerSliding = false;
   /// <summary>
   /// Whether a round sits in the chamber; CheckAutoFire keeps firing only while it is true.
   /// </summary>
   public bool chambered = false;   
   public bool unlimitedAmmo;
   public bool regularThumbstick;
   public bool triggerPulledBack;
   public bool silenced;
   public bool knifeActive;
   public bool legsUp;
   public bool lidClosing;
   /// <summary>
   /// Set once the slide has been pulled fully back and then returned. Either this or
   /// hammerSoundHasTriggered lets a trigger pull fire instead of clicking empty.
   /// </summary>
   public bool slideReturnedAndHammerTriggered;
   public bool viewNormal = true;
   /// <summary>
   /// Camera z offset from its start position. Update eases the camera toward it, and
   /// ToggleOtherSide changes it in two stages to swing the view around the gun.
   /// </summary>
   public float viewDifferentOffset;
   public float viewHeightJumpOffset;
   public bool zooming;
    public bool zoomedIn;
    public bool zoomedOut;
   
   public bool isSlowMo;
   public bool slideOffsetCalc;
   public bool legControlTouched;
   public bool triggerOffsetCalc;
   /// <summary>
   /// True while the slide is held fully back. PrepFireGun and CheckAutoFire also set it, after
   /// which it marks the gun as cocked for the next pull.
   /// </summary>
   public bool hammerSoundHasTriggered;
   /// <summary>
   /// When set, shakes no longer fire. Combined with unlimitedAmmo, each trigger pull also clears
   /// chambered.
   /// </summary>
   public bool needsBump;
   /// <summary>
   /// Set when the finger lifts while the slide is fully back, which leaves the slide locked open
   /// instead of springing home.
   /// </summary>
   public bool topLock;
   
   public bool movingToOtherSide;
   
   public bool lidControlTouched;
   public Vector2 lidControlOriginalPosition;
   public Vector2 lidControlCurrentPosition;
   public bool lidOpen;
   
   public bool ammoControlTouched;
   public float ammoControlOriginalPosition;
   public float ammoControlCurrentPosition;
   public bool ammoAttached = true;
  
   public float ammoControlOffset;
   public float ammoControlAdjustedOffset;
   /// <summary>
   /// Rest local y of the ammo box, cached by cacheReturnPosition; crate drags are measured from
   /// it.
   /// </summary>
   public float ammoCrateReturnPosition;
   public bool ammoOnscreen = true;
   public Transform ammoTransform;
   /// <summary>
   /// Extra drop added each frame while a detached box falls. It grows by 0.001 per frame and
   /// resets to 0 once the box leaves the screen.
   /// </summary>
   public float ammoAcceleration = 0;
   
   public bool ammoChainNeedsFeeding;
   /// <summary>
   /// Local y of the belt when it is fed into the gun. cacheReturnPosition sets
   /// ammoChainBoxPosition to this value minus 0.26, the height at which the belt rests in the box.
   /// </summary>
   public float ammoChainFeedPosition;
   public float ammoChainBoxPosition;
   public bool ammoChainAttached = true;
   public bool ammoChainInBox = false;
   public Transform ammoChainTransform;
   /// <summary>
   /// True while a dragged belt is above local y 0.33. If the finger lets go then, Update settles
   /// the belt at 0.33 as loaded instead of dropping it back into the box.
   /// </summary>
   public bool ammoChainLiftedAboveGun;
   public bool ammoChainLoaded = true;
   
   public int ammo = 100;
   public int zoomDirection;
   public int zoomPivot;
   /// <summary>
   /// Counts finger releases. ConstantFireTimer keeps auto-firing only while currentTapReference
   /// still equals it, so lifting the finger ends a burst.
   /// </summary>
   public int triggerTapReference = 0;
   public int currentTapReference =0;
   /// <summary>
   /// Index, 1 to 8, of the next shell or bullet object to eject; EjectShell and EjectBullet share
   /// and advance it.
   /// </summary>
   public int ejectShellReference =1;
   public int ejectBulletReference =1;

   /// <summary>
   /// Hit x where the current slide drag began; slideCalc is the home x plus the finger's travel
   /// from here.
   /// </summary>
   public float slideOffset=0;
   public float slideCalc=0;
   /// <summary>
   /// World x of the slide at rest, cached 0.2 s after Start.
   /// </summary>
   public float slideReturnPosition;
   public float triggerOffset=0;
   public float triggerCalc=0;
   public float triggerReturnPosition;
   /// <summary>
   /// 1 normally and 0.25 in slow motion. Waits are multiplied by it and lerp rates divided by it,
   /// so they keep their real-time feel under the matching Time.timeScale.
   /// </summary>
   public float slowMoFactor;
   public float inputAcceleration;
   /// <summary>
   /// Low-pass filtered accelerometer axes that FixedUpdate uses to detect shakes.
   /// </summary>
   public float myAccelerometer1;
   public float myAccelerometer2;
   public float myAccelerometer3;
   /// <summary>
   /// Time of the last shake above the threshold; further shakes within 0.5 s are ignored.
   /// </summary>
   public float lastTime;
   public float topLockOffset;
   /// <summary>
   /// Delay between shell spin frames, set by SlowMo: 0.016 s normally and 0.01 s in slow motion.
   /// </summary>
   public float animationFrameTime;
   
   public Vector3 originalCameraPosition;
   public float lastTouchPosition;
   public float currentTouchPosition;
   
   public MG3CameraControl cameraControlScript;
   public AnimatedTextureUV newMuzzleAnimationScript;
   
   public float speed = 5;
   public Vector3 swipeVector = Vector3.zero;    //the swipe vector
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
   public GameObject shell15;
   public GameObject shell16;
   public GameObject bullet1;
   public GameObject bullet2;
   public GameObject bullet3;
   public GameObject bullet4;
   public GameObject bullet5;
   public GameObject bullet6;
   public GameObject bullet7;
   public GameObject bullet8;
   
   /// <summary>
   /// Pools of audio sources played in turn. A new shot or shell sound starts on the next source
   /// while earlier ones keep ringing.
   /// </summary>
   public AudioSource[] soundMaker;
   public AudioSource[] shellSoundMaker;
   /// <summary>
   /// Index of the next source in each pool; it wraps to 0 after the last one.
   /// </summary>
   int soundEmitter;
   int shellSoundEmitter;
 
   /// <summary>
   /// On pause, sets a continue-session window of two minutes (2 × 60 × 1000 ms) and ends the
   /// analytics session; on resume, it starts a session again.
   /// </summary>
   public virtual void OnApplicationPause(bool paused) {
	   if(paused) {
		   FlurryAndroid.setContinueSessionMillis(2 * 60 * 1000);
		   FlurryAndroid.onEndSession();
	   }
	   else
		   FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
	}
  
   /// <summary>
   /// Logs the launch, locks landscape orientation and resets the gun to a loaded, normal-speed
   /// state each time the scene starts.
   /// </summary>
   public virtual void Start() {
       FlurryAndroid.onPageView();
	   FlurryAndroid.logEvent("Launched Gun - MG3", false);
	    Screen.orientation = ScreenOrientation.LandscapeRight;
	  originalCameraPosition = mainCamera.transform.position;
	  slowMoGUI.texture = fastMo2DTexture;
      unlimitedAmmo = false;
      userSliding = false;
      triggerSliding = false;
      triggerPulledBack = false;
      ammo = 100;
      // cacheReturnPosition reads the rest positions 0.2 s later; until then slideReturnPosition
      // keeps its default of 0.
      StartCoroutine(cacheReturnPosition());
      cameraTransform = mainCamera.transform;
      isSettingsMenu = false;
      settingsMenuGUI.enabled = false;
      slowMoGUI.enabled = false;
      unlimitedAmmoGUI.enabled = false;
      thumbstickControlGUI.enabled = false;
      
      // GetFloat returns 0 for a key that was never saved, which falls to the else branch. Regular
      // direction is therefore the default, and only a saved -1 inverts it.
      float readPlayerPrefs = PlayerPrefs.GetFloat("thumbstickDirection");
      
   if(readPlayerPrefs == -1) {
      cameraControlScript.thumbstickDirection = -1;
      thumbstickControlGUI.texture = invertedControlTexture;
      regularThumbstick = false;
   }
   else {
       cameraControlScript.thumbstickDirection = 1;
       thumbstickControlGUI.texture = regularControlTexture;
       regularThumbstick = true;
   }
       // Parenting the ammo collider to the belt makes the collider move with the belt during
       // drags.
       ammoControlCollider.transform.parent = ammoChain.transform;
       // Time.timeScale is global and survives scene loads, so it is reset here along with
       // slowMoFactor in case slow motion was left on.
       Time.timeScale = 1;
       slowMoFactor = 1;
   }
   

   /// <summary>
   /// Waits 0.2 s of game time, then caches the rest positions of the slide, the box and the belt,
   /// which later drags and snaps measure against.
   /// </summary>
   public virtual IEnumerator cacheReturnPosition() {
      yield return new WaitForSeconds(0.2f);
         slideReturnPosition = slideRest.transform.position.x;
         ammoCrateReturnPosition = ammoBoxOtherSide.transform.localPosition.y;
         ammoChainFeedPosition = ammoChain.transform.localPosition.y;
         ammoChainBoxPosition = ammoChain.transform.localPosition.y - 0.26f;
         sightsCurrent = 0;
   }
   
   
   /// <summary>
   /// Detects a shake by high-pass filtering the accelerometer. Each axis's filtered value moves
   /// 10% toward the raw reading per step, and the difference between raw and filtered is the
   /// sudden change.
   /// </summary>
   public virtual void FixedUpdate() { 
   
      myAccelerometer1 = Input.acceleration.x*0.1f + myAccelerometer1*(0.9f);
      myAccelerometer2 = Input.acceleration.y*0.1f + myAccelerometer2*(0.9f);
      myAccelerometer3 = Input.acceleration.z*0.1f + myAccelerometer3*(0.9f);

     float xDiff = Input.acceleration.x - myAccelerometer1;
     float yDiff = Input.acceleration.y - myAccelerometer2;
     float zDiff = Input.acceleration.z - myAccelerometer3;

     // Example: a jolt that moves raw x from 0 to 3 while the filter sits at 0 makes the filter
     // 0.3 and xDiff 2.7. That is above 2.2, so it counts as a shake.
     float shake = Mathf.Sqrt(xDiff * xDiff + yDiff * yDiff + zDiff * zDiff);
    // lastTime updates on every strong shake, even when none fires, so shaking while busy also
    // restarts the 0.5 s quiet period.
    if (shake >= 2.2f && Time.time > lastTime + 0.5f) { 
      if(!needsBump) {
      if(!isFiring && !isBusy)
      FireFromButton();
   }
     lastTime = Time.time; 
     }
  
   }
   
   /// <summary>
   /// Each frame runs, in order: camera easing, the falling ammo box, the back and menu keys, belt
   /// settling, the slide state rules and touch dispatch.
   /// </summary>
   public virtual void Update() {
    bool slidingState = true;
      if(!zoomedIn && !zoomedOut) {
         // When not zoomed, eases the camera toward its start position plus the side and height
         // offsets. At 60 fps the factor is about 0.0167 × 25 ≈ 0.42 per frame. In slow motion
         // deltaTime shrinks with the 0.25 time scale, and dividing by slowMoFactor restores the
         // same per-frame factor. Easing is skipped while silenced or knifeActive.
         if (mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset) && !silenced && !knifeActive)
            cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset),(Time.deltaTime * 25/slowMoFactor) );
        }
      
      else if(zoomedOut) {
         // The zoomedOut target is shifted 0.23 sideways in x.
         if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f,0,viewDifferentOffset))
            cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset),(Time.deltaTime * 25/slowMoFactor) );
      }
      
      else if(zoomedIn) {
         // When zoomed in, only z is eased; x and y stay where the camera is.
         if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
                Vector3 zoomPosition;
                zoomPosition = cameraTransform.position;
                zoomPosition.z = Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset,(Time.deltaTime * 25/slowMoFactor) );
                cameraTransform.position = zoomPosition;
              }
        }
      // A detached box that is not being held falls faster and faster: 0.01, then 0.011, 0.012 and
      // so on per frame. The fall is counted in frames, not time.
      if(!ammoAttached && ammoOnscreen) {
         if(!ammoControlTouched) {
             
             
   Vector3 fallPosition;
                float fallY;
                fallY = ammoTransform.localPosition.y - (0.01f + ammoAcceleration);
                fallPosition = ammoTransform.localPosition;
                fallPosition.y = fallY;
             ammoTransform.localPosition = fallPosition;
             ammoAcceleration = ammoAcceleration + 0.001f;
         }
      
      // Below local y -3 the box counts as gone: GetNewAmmo swaps the visuals, the fall speed
      // resets and the tutorial moves to step 5. This check also runs while the box is being held.
      if(ammoTransform.localPosition.y < -3) {
         ammoOnscreen = false;
         GetNewAmmo();
         ammoAcceleration = 0;
         TutorialStep(5);
      }
   }
   
   // The back key (KeyCode.Escape) resets the time scale, which persists across scenes, stores the
   // scene name under LoadLevel in PlayerPrefs and opens the Loading scene.
   if(Input.GetKeyUp(KeyCode.Escape) && firstTouch) {       
       Time.timeScale = 1;
       PlayerPrefs.SetString("LoadLevel","GunSelection3");
       audio.PlayOneShot(menuSound1);
Application.LoadLevel("Loading");       
   }
   
   // The menu key toggles the settings menu the same way as its on-screen button, but without the
   // isBusy check.
   if(Input.GetKeyUp(KeyCode.Menu) && firstTouch) {  
       audio.PlayOneShot(menuSound1);
       StartCoroutine(ToggleSettings());
   }
   
   //Ammo Chain when put in Box
   if(!ammoChainAttached && ammoChainNeedsFeeding && !ammoChainInBox && !ammoChainLoaded && !ammoControlTouched) {
            
            
   // While a released belt is neither in the box nor loaded, it drops 0.07 per frame until one of
   // the two snaps below catches it.
   Vector3 chainPosition;
                float chainY;
                chainY = ammoChainTransform.localPosition.y - 0.07f;
                chainPosition = ammoChainTransform.localPosition;
                chainPosition.y = chainY;
             ammoChainTransform.localPosition = chainPosition;
      // If the belt drops below the box height without having been lifted above the gun, it goes
      // back into the box. That also stops the drop, because the outer test needs ammoChainInBox
      // to be false.
      if(ammoChainTransform.localPosition.y < ammoChainBoxPosition && !ammoChainLiftedAboveGun) {
      
      ammoChainInBox = true;
   
   Vector3 boxPosition;
                float boxY;
                boxY = ammoChainBoxPosition;
                boxPosition = ammoChainTransform.localPosition;
                boxPosition.y = boxY;
             ammoChainTransform.localPosition = boxPosition;
         
      }
      
      
      // A belt released above the gun settles at 0.33 and counts as loaded: ammo refills to 100
      // and feeding ends.
      if(ammoChainTransform.localPosition.y < 0.33f && ammoChainLiftedAboveGun) {
      
      
   Vector3 loadedPosition;
                float loadedY;
                loadedY = 0.33f;
                loadedPosition = ammoChainTransform.localPosition;
                loadedPosition.y = loadedY;
             ammoChainTransform.localPosition = loadedPosition;
             ammoChainLiftedAboveGun = false;
      
         ammoChainLoaded = true;
         ammo = 100;
         ammoChainNeedsFeeding = false;
         ammoChainBottom.renderer.enabled = false;
         TutorialStep(7);
         
      }
   }
      // Slide state rules, run while userSliding is true; userSliding stays true while the slide
      // is locked open.
      if(userSliding == slidingState) {
      
      // The first time the slide is pulled past -0.26, it is pinned at -0.27 and marked fully
      // back. hammerSoundHasTriggered guards this block, so the pull sound plays only once.
      if(slideCalc < -0.26f && !hammerSoundHasTriggered) {
         
         hammerSoundHasTriggered = true;
         slideReturnedAndHammerTriggered = false;
         
   Vector3 pulledPosition;
                float pulledX;
                pulledX = -0.27f;
                pulledPosition = slideRest.transform.position;
                pulledPosition.x = pulledX;
             slideRest.transform.position = pulledPosition;
             
        audio.PlayOneShot(pullBack);
        if(ammo>0)
        TutorialStep(2);
        else
        TutorialStep(3);
      }
      // Once the slide moves forward of -0.26 while still short of home, it counts as returned and
      // the pulled-back flag clears.
      if(slideCalc > -0.26f) {
         if(hammerSoundHasTriggered && slideCalc < slideReturnPosition) {
            slideReturnedAndHammerTriggered = true;
            hammerSoundHasTriggered = false;
            
         }
      }
      
      // The block above already clears the flag for any slideCalc between -0.26 and home. This
      // block therefore runs only when slideCalc is at or past home while the flag is still set.
      // The slide then snaps home and chambers a round, taking one from ammo.
      if(slideCalc > slideReturnPosition-0.01f && hammerSoundHasTriggered) {
      
         hammerSoundHasTriggered = false;
         slideReturnedAndHammerTriggered = true;
         
   Vector3 restPosition;
                float restX;
                restX = slideReturnPosition;
                restPosition = slideRest.transform.position;
                restPosition.x = restX;
             slideRest.transform.position = restPosition;
             
         slidePull.renderer.enabled = false;
         slideRest.renderer.enabled = true;
         if(ammo > 0) {
            chambered = true;
         ammo --;
		}
		else
         chambered = false;
		
        audio.PlayOneShot(letGo);
        if(ammo>0)
        TutorialStep(1);
        else
        TutorialStep(3);
         }
      }
   
    // On a new press, the position is stored and the hit tests for the open menu run;
    // isSettingsMenu and isAccessoriesMenu choose the gameplay, accessories or settings group.
    if(Input.GetMouseButtonDown (0) && firstTouch) {
       downX = (int)Input.mousePosition.x;
       downY = (int)Input.mousePosition.y;
       fingerPos = Input.mousePosition;
     
     if(!isSettingsMenu) {   
       CheckTutorial();
       CheckZoom();
         CheckSettings();
         CheckFireButton();
         CheckReloadButton();
         CheckColliders();
         CheckOtherSide();
      }
      else if(isAccessoriesMenu) {
        CheckSilencer();
        CheckKnife();
        CheckSettings();
        CheckCloseSettings();
        CheckBackToGunSelection();
      }
      else {
         CheckSlowMo();
         CheckLimitedAmmo();
         CheckThumbstick();
         CheckCloseSettings();
         CheckSettings();
         CheckBackToGunSelection();
         }
    }
   
   // When 1st finger leaves the screen.
   if(Input.GetMouseButtonUp(0)) {
      
      if(firstTouch) {
      // Each release bumps the tap counter and opens the AutoFireHold window. Example: press 1
      // copies 0 into currentTapReference and fires repeatedly. Release makes the counter 1, so
      // press 1's pending timer stops. A re-press 0.05 s later keeps currentTapReference at 0, so
      // its timer sees 1 ≠ 0 and only one shot fires. A re-press after 0.11 s copies 1 and bursts
      // again.
      triggerTapReference ++;
         triggerHeldDown = false;
         StartCoroutine(AutoFireHold());
         upX = (int)Input.mousePosition.x;
         upY = (int)Input.mousePosition.y;
         GUIFireButton.texture = fireButtonInactiveGUI;
         
         if(!isSettingsMenu) {
            
            if(userSliding == slidingState) {
            // If the finger lifts while the slide is fully back, the slide stays locked open and
            // userSliding stays true.
            if(hammerSoundHasTriggered)
               topLock = true;
            else {
                // Otherwise the release sound scales with slideCalc: -slideCalc is clamped to
                // 0..0.08 and divided by 0.08. slideCalc -0.04 gives volume 0.5, and any positive
                // slideCalc gives 0.
                var volume = -slideCalc;
                volume = Mathf.Clamp(volume,0,0.08f);
                volume /= 0.08f;
                userSliding = false;
               audio.PlayOneShot(letGo,volume);
               topLock = false;
               topLockOffset = 0;
               hammerSoundHasTriggered = false;
               slideOffsetCalc = false;
               
   Vector3 releasedPosition;
                   float releasedX;
                   releasedX = slideReturnPosition;
                   releasedPosition = slideRest.transform.position;
                   releasedPosition.x = releasedX;
                slideRest.transform.position = releasedPosition;
                
               slidePull.renderer.enabled = false;
               slideRest.renderer.enabled = true;
            }
         }
            
            triggerOffsetCalc = false;
            triggerPulledBack = false;
            
            legControlTouched = false;
            lidControlTouched = false;
           // Letting go of a box that is still attached returns it to its rest height; Update
           // drops a detached one.
           if(ammoControlTouched) {
               if(ammoAttached) { 
                  
   Vector3 cratePosition;
                   float crateY;
                   crateY = ammoCrateReturnPosition;
                   cratePosition = ammoTransform.localPosition;
                   cratePosition.y = crateY;
                ammoTransform.localPosition = cratePosition;
                
             audio.PlayOneShot(reload3);
             }
             
             ammoControlTouched = false;
            }
            
           // Gun body colliders are off during ammo drags so that raycasts reach the ammo control.
           // Every release outside the settings menu turns them back on.
           gunBodyColliders.SetActiveRecursively(true);
           sightsTouched = false;
           // The sight angle is saved here so the next sight drag continues from it.
           sightsCurrent = sight.transform.localEulerAngles.z;
         }
         
      }
      
      else {
         // The first release only arms input; see firstTouch.
         firstTouch = true;
      }
      
   }
   
   // When either finger is moving on the screen
   if(Input.GetMouseButton(0)) {
      // While the finger is held, SlideTouch handles drags on the gun's colliders every frame.
      if(firstTouch) {
      mouseX = (int)Input.mousePosition.x;
      mouseY = (int)Input.mousePosition.y;
      if(!isSettingsMenu) {
      SlideTouch();
   }
   }

   }
   }
   
   /// <summary>
   /// Starts a zoom toggle unless one is already running; each hit test that consumes a tap also
   /// calls SetNavigate(false) on the camera script.
   /// </summary>
   public virtual void CheckZoom() {
   if(GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming) {
   StartCoroutine(Zoom());
   cameraControlScript.SetNavigate(false);
   
   }
   
   }
/// <summary>
/// Performs the same scene change as the back key in Update.
/// </summary>
public virtual void CheckBackToGunSelection() {
   if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
       Time.timeScale = 1;
       PlayerPrefs.SetString("LoadLevel","GunSelection3");
       audio.PlayOneShot(menuSound1);
       Application.LoadLevel("Loading");
   }
   }
   /// <summary>
   /// Steps the field of view one degree per wait, then sets an exact final value. Each wait is
   /// 0.016 s × slowMoFactor of game time. Because WaitForSeconds follows Time.timeScale, that is
   /// about 0.016 s of real time at either speed.
   /// </summary>
   public virtual IEnumerator Zoom() {
      if(zoomedIn) {
         zooming = true;
        zoomedIn = false;
        cameraControlScript.zoomedIn = false;
        
        if(!silenced && !knifeActive)
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
        else
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
        GUIZoomButton.texture = zoomButtonInactiveGUI;
            // Zooming out runs 9 through 17 in nine steps, then sets 18.25.
            for(float i = 9; i<18; i+=1) {
            mainCamera.fieldOfView = i;
            yield return new WaitForSeconds(0.016f*slowMoFactor);
            }
        mainCamera.fieldOfView = 18.25f;
        zooming = false;
      }
      
      else {
         if(isTutorialOn)
         ToggleTutorialObjects();
         zooming = true;
         zoomedIn = true;
         cameraControlScript.zoomedIn = true;
         cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
         GUIZoomButton.texture = zoomButtonActiveGUI;
            // Zooming in runs 18.2 down to 11.2 in eight steps, then sets 9.175; a tutorial that
            // is showing is closed first.
            for(float i = 18.2f; i>10; i-=1) {
            mainCamera.fieldOfView = i;
            yield return new WaitForSeconds(0.016f*slowMoFactor);
            }
        mainCamera.fieldOfView = 9.175f;
        zooming = false;
      }
   }

   public virtual void CheckSlowMo() {
   if(slowMoGUI.guiTexture.HitTest(fingerPos)) {
      SlowMo();
   cameraControlScript.SetNavigate(false);
   }
   }
   
   /// <summary>
   /// Toggles between normal and quarter speed. Time.timeScale, slowMoFactor, the muzzle and
   /// touchpad factors, audio pitch, camera speed and the shell frame delay change together. The
   /// waits elsewhere rely on slowMoFactor matching Time.timeScale.
   /// </summary>
   public virtual void SlowMo() {
      if(isSlowMo) {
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
      
      else {
      audio.PlayOneShot(menuSound2);
         isSlowMo = true;
         newMuzzleAnimationScript.isSlowMo = true;
		 cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
         slowMoGUI.texture = slowMo2DTexture;
         Time.timeScale = 0.25f;
         slowMoFactor = 0.25f;
         audio.pitch = 0.75f;
         cameraControlScript.speed = 2;
         // 0.01 s of game time is 0.04 s of real time at a 0.25 time scale.
         animationFrameTime = 0.01f;
      }
   }

public virtual void CheckLimitedAmmo() {
if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
      LimitAmmo();
   cameraControlScript.SetNavigate(false);
   }
   }
   
   /// <summary>
   /// Turning unlimited ammo on also refills to 100; turning it off leaves the count as it is.
   /// </summary>
   public virtual void LimitAmmo() {
      if(unlimitedAmmo) {
         unlimitedAmmoGUI.texture = limitedAmmoTexture;
      audio.PlayOneShot(menuSound1);
         unlimitedAmmo = false;
      }
      
      else {
      audio.PlayOneShot(menuSound2);
         unlimitedAmmo = true;
         unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
        ammo = 100;
        UpdateClip();
      }
   }

public virtual void CheckThumbstick() {
   if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
      SetThumbstick();
   cameraControlScript.SetNavigate(false);
   }
   }
   
   /// <summary>
   /// Flips the look direction and saves it as ±1 under thumbstickDirection, which Start reads
   /// back.
   /// </summary>
   public virtual void SetThumbstick() {
 if(regularThumbstick) {
    audio.PlayOneShot(menuSound1);
    regularThumbstick = false;
    PlayerPrefs.SetFloat("thumbstickDirection", -1f);
    cameraControlScript.thumbstickDirection = -1;
    thumbstickControlGUI.texture = invertedControlTexture;
   }
   
   else {
      audio.PlayOneShot(menuSound2);
         regularThumbstick = true;
         PlayerPrefs.SetFloat("thumbstickDirection", 1f);
         cameraControlScript.thumbstickDirection = 1;
         thumbstickControlGUI.texture = regularControlTexture;
      }
   }

   public virtual void CheckAccessories() {
   }
   
   /// <summary>
   /// Swaps the settings panel and its buttons for the accessories panel. isSettingsMenu is not
   /// changed here, and Update reaches the accessories checks only while both flags are true.
   /// </summary>
   public virtual void ChooseAccessories() {
    isAccessoriesMenu = true;   
    audio.PlayOneShot(menuSound2);
    settingsMenuGUI.enabled = false;
    slowMoGUI.enabled = false;
    unlimitedAmmoGUI.enabled = false;
    thumbstickControlGUI.enabled = false;
    accessoriesMenuGUI.enabled = true;
    knifeAttachedGUI.enabled = true;
   }
   
   public virtual void CheckSilencer() {
   }
   
   
   /// <summary>
   /// Toggles silenced on this script and on the camera script, swaps the button texture and shows
   /// or hides the knife object. Turning it off while not zoomed hides the touchpad and eases the
   /// camera home with ReturnCamera; turning it on flashes the touchpad. While silenced, Update
   /// stops easing the camera, and Flash plays the silenced shot without a muzzle flash.
   /// </summary>
   public virtual void ToggleSilencer() {
      
   if(silenced) {
        silenced = false;
        cameraControlScript.silenced = false;
      audio.PlayOneShot(menuSound1);
      silencerAttachedGUI.texture = silencerDetachedTexture;
      knife.active = false;
      if(!zoomedIn && !zoomedOut) {
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
      StartCoroutine(ReturnCamera());
      }
   }
      else {
        silenced = true;
        cameraControlScript.silenced = true;
      audio.PlayOneShot(menuSound2);
      silencerAttachedGUI.texture = silencerAttachedTexture;
      knife.active = true;
      if(!zoomedIn && !zoomedOut)
      cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
      }
   }
   
   public virtual void CheckKnife() {
   }
   
   /// <summary>
   /// Mirrors ToggleSilencer for knifeActive, and reuses the silencer attached and detached
   /// textures for its button.
   /// </summary>
   public virtual void ToggleKnife() {
         
   if(knifeActive) {
        knifeActive = false;
        cameraControlScript.knifeActive = false;
      audio.PlayOneShot(menuSound1);
      knifeAttachedGUI.texture = silencerDetachedTexture;
      knife.active = false;
      if(!zoomedIn && !zoomedOut) {
        cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
      StartCoroutine(ReturnCamera());
      }
   }
      else {
        knifeActive = true;
        cameraControlScript.knifeActive = true;
      audio.PlayOneShot(menuSound2);
      knifeAttachedGUI.texture = silencerAttachedTexture;
      knife.active = true;
      if(!zoomedIn && !zoomedOut)
      cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
      }
   }
   
   /// <summary>
   /// Eases the camera toward its start position over 31 waits of 0.016 s × slowMoFactor, about
   /// half a second in real time.
   /// </summary>
   public virtual IEnumerator ReturnCamera() {
      for(int i = 1;i<32;i++)
         {
                        cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition,(Time.deltaTime * 25) );
                        yield return new WaitForSeconds(0.016f*slowMoFactor);
   }
   }
   
   public virtual void CheckOtherSide() {
      if(otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
      StartCoroutine(ToggleOtherSide());
   
   }
   
   /// <summary>
   /// Swings the view in two stages. Intermediate offsets (z 1.72, height 0.175) let Update ease
   /// the camera partway for 0.25 s. Then the side's renderers are swapped, the camera yaw snaps to
   /// 180 or 0, and the final offset of 3.4 or 0 is set. movingToOtherSide blocks a second toggle
   /// and slide drags meanwhile.
   /// </summary>
   public virtual IEnumerator ToggleOtherSide() {
      movingToOtherSide = true;
      if(viewNormal) {
         viewNormal = false;
      viewDifferentOffset = 1.72f;
      viewHeightJumpOffset = 0.175f;
      
      yield return new WaitForSeconds(0.25f*slowMoFactor);
      
      gunFront.renderer.enabled = false;
      gunBack.renderer.enabled = true;
      slidePull.renderer.enabled = false;
      slideRest.renderer.enabled = true;
      cover.renderer.enabled = false;
      coverOtherSide.renderer.enabled = true;
      ammoBox.renderer.enabled = false;
      ammoBoxOtherSide.renderer.enabled = true;
      // Re-places the tutorial hints, whose positions in TutorialStep depend on viewNormal.
      if(isTutorialOn)
      TutorialStep(tutorialStep);
      
                int sideAngle;
                sideAngle = 180;
                Vector3 sideRotation;
                sideRotation = cameraTransform.localEulerAngles;
                sideRotation.y = sideAngle;
             cameraTransform.localEulerAngles = sideRotation;
      viewDifferentOffset = 3.4f;
      viewHeightJumpOffset = 0;
      }
      
      else {
         viewNormal = true;
      viewDifferentOffset = 1.72f;
      viewHeightJumpOffset = 0.175f;
      
      yield return new WaitForSeconds(0.25f*slowMoFactor);
      
      gunFront.renderer.enabled = true;
      gunBack.renderer.enabled = false;
      slidePull.renderer.enabled = false;
      slideRest.renderer.enabled = true;
      cover.renderer.enabled = true;
      coverOtherSide.renderer.enabled = false;
      ammoBox.renderer.enabled = true;
      ammoBoxOtherSide.renderer.enabled = false;
      if(isTutorialOn)
      TutorialStep(tutorialStep);
                int frontAngle;
                frontAngle = 0;
                Vector3 frontRotation;
                frontRotation = cameraTransform.localEulerAngles;
                frontRotation.y = frontAngle;
             cameraTransform.localEulerAngles = frontRotation;
      viewDifferentOffset = 0;
      viewHeightJumpOffset = 0;
      }
      movingToOtherSide = false;
   }
   
   public virtual void CheckSettings() {
      if(GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
      StartCoroutine(ToggleSettings());
   
   }
   
   public virtual IEnumerator ToggleSettings() {
         // isBusy is set before the first yield, and StartCoroutine runs up to that yield at once.
         // A CheckSettings call later in the same tap therefore sees isBusy and cannot reopen a
         // menu that was just closed. The flag clears after one frame.
         isBusy = true;
      if(isSettingsMenu) {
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
      
      else {
      audio.PlayOneShot(menuSound2);
         // Opening always starts on the settings page, hides the accessories panel and closes the
         // tutorial if it is showing.
         isSettingsMenu = true;
         isAccessoriesMenu = false;
         GUISettingsButton.texture = settingsButtonActiveGUI;
         settingsMenuGUI.enabled = true;
         accessoriesMenuGUI.enabled = false;
         slowMoGUI.enabled = true;
         unlimitedAmmoGUI.enabled = true;
         thumbstickControlGUI.enabled = true;
         otherSideGUI.enabled = false;
         topMenuGUI.enabled = true;
         if(isTutorialOn)
         ToggleTutorialObjects();
      }
      yield return null;
      isBusy = false;
      
   }
   
   /// <summary>
   /// Reads as (tap outside the panel and menu open and not on the gun-select button) or a tap on
   /// the close button, because &amp;&amp; binds tighter than ||.
   /// </summary>
   public virtual void CheckCloseSettings() {
      if(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
         StartCoroutine(ToggleSettings());
   }
   
   public virtual void CheckTutorial() {
      if(GUITutorialButton.guiTexture.HitTest(fingerPos))
         ToggleTutorialObjects();      
   }
   
   /// <summary>
   /// Showing the tutorial first leaves slow motion and any zoom. When silenced and zoomedOut, the
   /// silencer is turned off instead of zooming. Hiding it fades out whichever hints are shown.
   /// </summary>
   public virtual void ToggleTutorialObjects() {
      if(!isTutorialOn) {
      if(isSlowMo)
      SlowMo();
      GUITutorialButton.texture = tutorialButtonActiveGUI;
         isTutorialOn = true;
         tutorialText.enabled = true;
         if(!silenced) {
            if(zoomedIn)
            StartCoroutine(Zoom());
         }
         else {
            if(zoomedOut)
            ToggleSilencer();
            else if(zoomedIn)
            StartCoroutine(Zoom());
         }
         TutorialStep(tutorialStep);
      }
      
      else {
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
   /// Glides the arrow toward arrowDestination every 0.016 s while on step 1. Each pass covers
   /// deltaTime × 4 / slowMoFactor of the remaining gap, about 7% at 60 fps. arrowAnimating
   /// prevents a second loop from starting.
   /// </summary>
   public virtual IEnumerator AnimateArrow() {
      TutorialArrow.enabled = true;
      Transform arrowTransform = null;
      arrowTransform = TutorialArrow.transform;
      arrowAnimating = true;
      while(tutorialStep == 1 && isTutorialOn) {
      
   float arrowX;
                arrowX = Mathf.Lerp (arrowTransform.position.x, arrowDestination,(Time.deltaTime * 4/slowMoFactor) );
                Vector3 arrowPosition;
                arrowPosition = arrowTransform.position;
                arrowPosition.x = arrowX;
                arrowTransform.position = arrowPosition;
         yield return new WaitForSeconds(0.016f);
      }
      
      arrowAnimating = false;
   }
   
   /// <summary>
   /// currentTapReference is copied only outside the AutoFireHold window; see the release handling
   /// in Update.
   /// </summary>
   public virtual void CheckFireButton() {
   
      if(GUIFireButton.guiTexture.HitTest(fingerPos)) {
      if(!autoFireHold)
      currentTapReference = triggerTapReference;
      triggerHeldDown = true;
       if(!isBusy && !isFiring) {
         FireFromButton();
       }
      GUIFireButton.texture = fireButtonActiveGUI;
   }
   
   }
   
   public virtual IEnumerator AutoFireHold() {
      autoFireHold = true;
      yield return new WaitForSeconds(0.11f);
      autoFireHold = false;
   }
   /// <summary>
   /// A pull fires only when the slide is cocked, meaning pulled back or returned after a pull;
   /// otherwise it clicks empty. triggerHold then marks isFiring for 0.2 s.
   /// </summary>
   public virtual void FireFromButton() {  
   if(!isBusy) { 
           if(hammerSoundHasTriggered || slideReturnedAndHammerTriggered) {
         
         PrepFireGun();
  }
  else
  audio.PlayOneShot(emptyClick);
      
      if(unlimitedAmmo && needsBump)
      chambered = false;
      
      StartCoroutine(triggerHold());
      }
   }
   
   /// <summary>
   /// Schedules the next automatic shot 0.05 s of game time later, 20 shots a second. The shot is
   /// dropped if a release bumped triggerTapReference in the meantime.
   /// </summary>
   public virtual IEnumerator ConstantFireTimer() {
         yield return new WaitForSeconds(0.05f);
         if(triggerTapReference == currentTapReference)
         CheckAutoFire();
   
   }
   /// <summary>
   /// Fires and reschedules while the trigger is held and a round is chambered. The ammo == 0 test
   /// runs before the decrement, so a shot that takes ammo from 1 to 0 leaves chambered true; the
   /// next tick fires once more with ammo 0 and then clears it. When nothing is chambered, it plays
   /// the release sound and sets hammerSoundHasTriggered with slideCalc 0.
   /// </summary>
   public virtual void CheckAutoFire() {
   if(triggerHeldDown) {
      if(chambered) {
      
         FireGun();
         StartCoroutine(ConstantFireTimer());
         if(ammo == 0)
            chambered = false;
        if(ammo > 0) {
			if(!unlimitedAmmo)
            ammo --;
            
            UpdateClip();
         }
            if(unlimitedAmmo && needsBump)
            chambered = false;
         
      }
      
      else {
         audio.PlayOneShot(letGo);
         slideCalc=0;
         hammerSoundHasTriggered=true;
            }
      }
      
      
   }
   
   /// <summary>
   /// Reload is offered only after the previous box has fallen off screen and ammoOnscreen is
   /// false.
   /// </summary>
   public virtual void CheckReloadButton() {
   if(GUIControlReload.guiTexture.HitTest(fingerPos) && !ammoOnscreen) {
   cameraControlScript.SetNavigate(false);   
   StartCoroutine(Reload());
   
   }
   
   }
   
   /// <summary>
   /// If the lid was shut, the reload waits 0.6 s for it to open. ammo is then cleared and the new
   /// box animates for 1.2 s before the chain is marked as needing feeding.
   /// </summary>
   public virtual IEnumerator Reload() {
      if(!lidOpen) {
      isBusy = true;
      StartCoroutine(OpenLid());
      
      yield return new WaitForSeconds(0.6f);
      isBusy = false;
      }
      // If isBusy or isFiring is still set at this point, nothing is reloaded and the coroutine
      // only clears isBusy.
      if(!isBusy && !isFiring) {
      ammo = 0;
      gunBody.animation.Play("Reload");
      if(viewNormal)
      ammoBox.renderer.enabled = true;
      else
      ammoBoxOtherSide.renderer.enabled = true;
      
      ammoOnscreen = true;
      ammoAttached = true;
      clipIndicator.enabled = false;
      yield return new WaitForSeconds(1.2f);
   audio.PlayOneShot(ammoBoxAttach);
      ammoChainNeedsFeeding = true;
      ammoChainInBox = true;
      ammoChainLoaded = false;
      ammoChainAttached = false;
      TutorialStep(6);
      }
      isBusy = false;
      
   }
   
   /// <summary>
   /// lidOpen is set at once, so further drag frames do not restart the opening. At normal speed
   /// the ammo collider is enabled 0.2 s later; in slow motion the fast clip plays and the collider
   /// is enabled at once. Enabling the collider lets AmmoControl drags hit.
   /// </summary>
   public virtual IEnumerator OpenLid() {
      
      
      lidOpen = true;

      audio.PlayOneShot(reload1);
      if(!isSlowMo) {
      
      gunBody.animation.Rewind("Open");
      gunBody.animation.Play("Open");
      yield return new WaitForSeconds(0.2f);
      }
      else {
         gunBody.animation.Rewind("FastOpen");
         gunBody.animation.Play("FastOpen");
      }
      
      ammoControlCollider.active = true;
      TutorialStep(4);
   }
   
   /// <summary>
   /// The ammo collider is disabled before the clip plays, so the box cannot be dragged while the
   /// lid closes. lidClosing blocks a second close until the sound plays after 0.4 s, or 0.1 s in
   /// slow motion.
   /// </summary>
   public virtual IEnumerator CloseLid() {
      lidClosing = true;
   
      
      lidOpen = false;
      ammoControlCollider.active = false;
      if(!isSlowMo) {
      gunBody.animation.Rewind("Close");
      gunBody.animation.Play("Close");
      yield return new WaitForSeconds(0.4f);
      }
      else {
         gunBody.animation.Rewind("FastClose");
         gunBody.animation.Play("FastClose");
         yield return new WaitForSeconds(0.1f);
      }

      audio.PlayOneShot(lidClose);
// The tutorial returns to step 2 if the slide is still pulled back, otherwise to step 1.
if(hammerSoundHasTriggered)
         TutorialStep(2);
      else
         TutorialStep(1);
         lidClosing = false;
   }
   
   /// <summary>
   /// Update calls this when the box drops off screen. It hides both box sprites, shows the belt
   /// renderer and enables the clip indicator, which Reload hides again.
   /// </summary>
   public virtual void GetNewAmmo() {
   audio.PlayOneShot(ammoBoxDrop);
      ammoBox.renderer.enabled = false;
      ammoBoxOtherSide.renderer.enabled = false;
      ammoChain.renderer.enabled = true;
      clipIndicator.enabled = true;
   }
   
   /// <summary>
   /// Follows the same firing path as FireFromButton, but is triggered when a raycast up to 5 units
   /// from the tap hits the collider named TriggerControl. It is skipped while isFiring.
   /// </summary>
   public virtual void CheckColliders() {
   if(!isFiring) {
   Ray gumFinger = Camera.main.ScreenPointToRay (Input.mousePosition);
   RaycastHit fireButton;
   
   
   if(Physics.Raycast (gumFinger, out fireButton, 5)) {
      
      if(fireButton.collider.name == "TriggerControl") {
      
         triggerHeldDown = true;
         cameraControlScript.SetNavigate(false);
         if(!autoFireHold)
      currentTapReference = triggerTapReference;
      
          if(!isBusy) {
               
               if(hammerSoundHasTriggered || slideReturnedAndHammerTriggered) {
            
           PrepFireGun();
            }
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
   /// Order matters. A returned slide is first snapped home and marked cocked. With no ammo, the
   /// gun clicks and uncocks. Otherwise a cocked gun chambers, fires, starts the auto-fire timer
   /// and takes one round unless ammo is unlimited.
   /// </summary>
   public virtual void PrepFireGun()      {
   if(slideReturnedAndHammerTriggered)     {
      
   Vector3 slidePosition;
                float slideX;
                slideX = slideReturnPosition;
                slidePosition = slideRest.transform.position;
                slidePosition.x = slideX;
             slideRest.transform.position = slidePosition;
      hammerSoundHasTriggered = true;
   }
   
   if(ammo == 0) {
      chambered = false;
      audio.PlayOneShot(letGo);
      slideCalc=0;
      hammerSoundHasTriggered = false;
   }
   
   if(ammo > 0 && hammerSoundHasTriggered) {
   chambered = true;
   FireGun();
   StartCoroutine(ConstantFireTimer());
   if(ammo == 0)
   chambered = false;
   if(ammo > 0) {
   if(!unlimitedAmmo)
      ammo --;
      
      UpdateClip();
      }
   }
}

  
   
   /// <summary>
   /// Starts the fire animation from its first frame, the belt animation, shell ejection and the
   /// muzzle flash and sound. AnimateBullets runs at once up to its first wait, so it sees ammo
   /// before the caller's decrement.
   /// </summary>
   public virtual void FireGun() {
   if(isTutorialOn && !firstBulletFired) {
      
      firstBulletFired = false;
      StartCoroutine(FadeOut(TutorialTrigger));
   }
   if(ammo == 0)
   TutorialStep(3);
   
       gunBody.animation.Rewind("Fire");
       gunBody.animation.Play("Fire");
            StartCoroutine(AnimateBullets());
        StartCoroutine(EjectShell());
      Flash();
      }
      
      /// <summary>
      /// Above 9 rounds, the full belt flickers through two frames (0.04, 0.033 and 0.033 s ×
      /// slowMoFactor). At 6, all five low links are shown; from 5 down, one link hides per shot,
      /// with 5 hiding Low1 and 1 hiding Low5 and marking the belt unloaded. Counts 7 to 9 leave
      /// the belt as it is, and 0 hides everything.
      /// </summary>
      public virtual IEnumerator AnimateBullets() {
      if(ammo > 9) {
      yield return new WaitForSeconds(0.04f*slowMoFactor);
         ammoChain.renderer.enabled = false;
         ammoChainFrame1.renderer.enabled = true;
         yield return new WaitForSeconds(0.033f*slowMoFactor);
         ammoChainFrame1.renderer.enabled = false;
         ammoChainFrame2.renderer.enabled = true;
         yield return new WaitForSeconds(0.033f*slowMoFactor);
         ammoChainFrame2.renderer.enabled = false;
         ammoChain.renderer.enabled = true;
      }
      else if(ammo > 0) {
      
         int remaining=ammo;
      if(remaining == 6) {
            ammoChain.renderer.enabled = false;
            ammoChainFrame1.renderer.enabled = false;
            ammoChainFrame2.renderer.enabled = false;
            ammoChainLow5.renderer.enabled = true;
            ammoChainLow4.renderer.enabled = true;
            ammoChainLow3.renderer.enabled = true;
            ammoChainLow2.renderer.enabled = true;
            ammoChainLow1.renderer.enabled = true;
         }
      else if(remaining == 5) {
            ammoChain.renderer.enabled = false;
            ammoChainFrame1.renderer.enabled = false;
            ammoChainFrame2.renderer.enabled = false;
            ammoChainLow1.renderer.enabled = false;
         }
         else if(remaining == 4)
            ammoChainLow2.renderer.enabled = false;
         else if(remaining == 3)
            ammoChainLow3.renderer.enabled = false;
         else if(remaining == 2)
            ammoChainLow4.renderer.enabled = false;
         else if(remaining == 1) {
            ammoChainLow5.renderer.enabled = false;
            ammoChainLoaded = false;
         }
      }
      else {
         ammoChain.renderer.enabled = false;
         ammoChainFrame1.renderer.enabled = false;
         ammoChainFrame2.renderer.enabled = false;
         ammoChainLow2.renderer.enabled = false;
         ammoChainLow3.renderer.enabled = false;
         ammoChainLow4.renderer.enabled = false;
         ammoChainLow5.renderer.enabled = false;
         ammoChainLoaded = false;
      }
   
   }
      
      /// <summary>
      /// After 0.07 s, activates the shell object for the current index, plays its Eject clip from
      /// the start and spins its texture. After waitTime it plays the next pooled landing sound.
      /// </summary>
      public virtual IEnumerator EjectShell() {
       yield return new WaitForSeconds(0.07f);
      GameObject ejectedShell = null;
   int shellIndex=ejectShellReference;
      if(shellIndex == 1)
         ejectedShell = shell1;
      else if(shellIndex == 2)
         ejectedShell = shell2;
      else if(shellIndex == 3)
         ejectedShell = shell3;
      else if(shellIndex == 4)
         ejectedShell = shell4;
      else if(shellIndex == 5)
         ejectedShell = shell5;
      else if(shellIndex == 6)
         ejectedShell = shell6;
      else if(shellIndex == 7)
         ejectedShell = shell7;
      else if(shellIndex == 8)
         ejectedShell = shell8;
      else if(shellIndex == 9)
         ejectedShell = shell9;
      else if(shellIndex == 10)
         ejectedShell = shell10;
      else if(shellIndex == 11)
         ejectedShell = shell11;
      else if(shellIndex == 12)
         ejectedShell = shell12;
      else if(shellIndex == 13)
         ejectedShell = shell13;
      else if(shellIndex == 14)
         ejectedShell = shell14;
      else if(shellIndex == 15)
         ejectedShell = shell15;
      else if(shellIndex == 16)
         ejectedShell = shell16;
      ejectedShell.active = true;
               ejectedShell.animation.Rewind("Eject");
               ejectedShell.animation.Play("Eject");
         
         StartCoroutine(ShellSpinSlow(ejectedShell));
         // ejectShellReference/10 is integer division and gives 0 for indices 1 to 8, so the wait
         // is 0.6 s.
         float waitTime = 0.6f + ejectShellReference/10;
         // Modulo and then increment cycle the index 1→2→…→8→1.
         ejectShellReference %=8;
         ejectShellReference++;
         yield return new WaitForSeconds(waitTime);
         shellSoundMaker[shellSoundEmitter].Stop();
         shellSoundMaker[shellSoundEmitter].Play();
         shellSoundEmitter ++;
      if(shellSoundEmitter == shellSoundMaker.Length)
         shellSoundEmitter = 0;
      }
      
      /// <summary>
      /// Steps the shell's texture offset across a sprite grid. Columns sit at x = 0.125 × i for i
      /// from 1 to 7, with four rows 0.0625 apart per pass. Two passes cover rows 0 to -0.4375,
      /// giving 56 frames spaced animationFrameTime apart (about 0.9 s at 0.016 s).
      /// </summary>
      public virtual IEnumerator ShellSpinSlow(GameObject shell) {
      yield return new WaitForSeconds(0.02f);
      for(int i = 1; i<8; i++) {
      shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,0));
        yield return new WaitForSeconds(animationFrameTime);
        shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.0625f));
        yield return new WaitForSeconds(animationFrameTime);
         shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.125f));
        yield return new WaitForSeconds(animationFrameTime);
         shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.1875f));
         yield return new WaitForSeconds(animationFrameTime);
      }
      
      for(int i = 1; i<8; i++) {
         shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.25f));
        yield return new WaitForSeconds(animationFrameTime);
        shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.3125f));
        yield return new WaitForSeconds(animationFrameTime);
         shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.375f));
        yield return new WaitForSeconds(animationFrameTime);
         shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.4375f));
         yield return new WaitForSeconds(animationFrameTime);
      }
      
      
      }
      
      /// <summary>
      /// Uses the same grid but only every other row (steps of 0.125), 28 frames per pass, run
      /// twice.
      /// </summary>
      public virtual IEnumerator ShellSpinFast(GameObject shell) {
      for(int p = 0;p<2;p++) {     
      for(int i = 1; i<8; i++) {
      shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,0));
        yield return new WaitForSeconds(animationFrameTime);
        shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.125f));
        yield return new WaitForSeconds(animationFrameTime);
      }
      
      for(int i = 1; i<8; i++) {
         shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.25f));
        yield return new WaitForSeconds(animationFrameTime);
        shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f*i,-0.375f));
        yield return new WaitForSeconds(animationFrameTime);
         
      }
      }
      }
     
      public virtual void UpdateClip() {
      }
      /// <summary>
      /// Silenced shots play only the silenced clip. Otherwise the muzzle flash object is shown and
      /// its animation index reset to 0 so it restarts. The next source in soundMaker is then
      /// stopped and replayed, letting up to soundMaker.Length shots overlap.
      /// </summary>
      public virtual void Flash() {
   if(silenced) {
   audio.PlayOneShot(silencedGunShot);
   }
   else {
      newMuzzleFlash.active = true;
      newMuzzleAnimationScript.animationIndex= 0;
      
   soundMaker[soundEmitter].Stop();
    soundMaker[soundEmitter].Play();
   soundEmitter ++;
      if(soundEmitter == soundMaker.Length)
         soundEmitter = 0;
   }
      
   }
    
   /// <summary>
   /// Works like EjectShell but for bullet objects 1 to 8, with no initial wait and the full-round
   /// sound. Random.Range(0,2) with int bounds returns 0 or 1, so slow and fast spins are equally
   /// likely. It shares the index counter with EjectShell.
   /// </summary>
   public virtual IEnumerator EjectBullet() {
      GameObject ejectedShell = null;
   int bulletIndex=ejectShellReference;
      if(bulletIndex == 1)
         ejectedShell = bullet1;
      else if(bulletIndex == 2)
         ejectedShell = bullet2;
      else if(bulletIndex == 3)
         ejectedShell = bullet3;
      else if(bulletIndex == 4)
         ejectedShell = bullet4;
      else if(bulletIndex == 5)
         ejectedShell = bullet5;
      else if(bulletIndex == 6)
         ejectedShell = bullet6;
      else if(bulletIndex == 7)
         ejectedShell = bullet7;
      else if(bulletIndex == 8)
         ejectedShell = bullet8;
      ejectedShell.active = true;
      ejectedShell.animation.Rewind("Eject");
               ejectedShell.animation.Play("Eject");
            
            int randomShellSpeed = UnityEngine.Random.Range(0,2);
            if(randomShellSpeed == 0)
         StartCoroutine(ShellSpinSlow(ejectedShell));
               else
               StartCoroutine(ShellSpinFast(ejectedShell));
            
         float waitTime = 0.6f + ejectShellReference/10;
         ejectShellReference %=8;
         ejectShellReference++;
         yield return new WaitForSeconds(waitTime);
         audio.PlayOneShot(shellFull);
      }
      
public virtual IEnumerator triggerHold() {
      isFiring = true;
      yield return new WaitForSeconds(0.2f);
      isFiring = false;
   }
   public virtual void CheckSlide() {
  }

  public virtual void ToggleFilteredTexture() {
  }
  
/// <summary>
/// On each held frame, a raycast up to 5 units from the touch picks the gun part under the finger
/// by collider name; nothing is handled while isBusy.
/// </summary>
public virtual void SlideTouch() {
     Ray gumFinger = Camera.main.ScreenPointToRay (Input.mousePosition);
   RaycastHit fireButton;
   
   if(Physics.Raycast (gumFinger, out fireButton, 5) && !isBusy) {

   if(fireButton.collider.name == "SlideControl" && !movingToOtherSide) {
      slideRest.renderer.enabled = false;
            slidePull.renderer.enabled = true;
            
            cameraControlScript.SetNavigate(false);
            
            // The first frame of a drag records where it started; slideOffsetCalc is cleared again
            // on release.
            if(!slideOffsetCalc) {
               slideOffset = fireButton.point.x;
               slideOffsetCalc = true;
            }
            
            // slideCalc is home plus the finger's travel: a drag that starts at x 0.50 and is now
            // at 0.40 gives home − 0.10. The visible slide follows only inside the open range
            // (-0.27, home). Update still reads slideCalc for the pull-back and return rules
            // outside that range.
            slideCalc = slideReturnPosition +fireButton.point.x-slideOffset;
            if(slideCalc > -0.27f && slideCalc < slideReturnPosition) {
            float slideX;
                slideX = slideCalc;
                Vector3 slidePosition;
                slidePosition = slideRest.transform.position;
                slidePosition.x = slideX;
             slideRest.transform.position = slidePosition;
             }
                
            userSliding = true;
            
           }  
           
           if(fireButton.collider.name == "LidControl") {
            if(!lidControlTouched) {
            
               lidControlOriginalPosition.x = fireButton.point.x;
               lidControlOriginalPosition.y = fireButton.point.y;
               lidControlTouched = true;
            }
            
            lidControlCurrentPosition.x = fireButton.point.x;
            lidControlCurrentPosition.y = fireButton.point.y;
            
            // Lid gestures use a 0.05 dead zone: dragging up opens the lid, and dragging down or
            // left closes it.
            if(lidControlCurrentPosition.y > lidControlOriginalPosition.y + 0.05f) {
            if(!lidOpen) {
               StartCoroutine(OpenLid());
               }
            }
            if(lidControlCurrentPosition.y < lidControlOriginalPosition.y - 0.05f) {
            if(lidOpen && !lidClosing)
               StartCoroutine(CloseLid());
               }
            
            if(lidControlCurrentPosition.x < lidControlOriginalPosition.x - 0.05f) {
            if(lidOpen && !lidClosing)
               StartCoroutine(CloseLid());
               }
            
            
            }
      if(fireButton.collider.name == "SightControl") {
            if(!sightsTouched) {     
            sightsTouched = true;
            sightsOriginal = fireButton.point.x;
         }
            // Sight angle = saved angle + horizontal travel × 1200, clamped to 0..90 degrees; a
            // 0.03 drag turns it 36 degrees.
            float sightCalc = sightsCurrent + ((fireButton.point.x-sightsOriginal) * 1200);
         float sightVisuals = Mathf.Clamp(sightCalc,0,90);
             Vector3 sightAngles;
                sightAngles = sight.transform.localEulerAngles;
                sightAngles.z = sightVisuals;
             sight.transform.localEulerAngles = sightAngles;
             }
             
             // Ammo drags are ignored while the lid control is being dragged. Gun body colliders
             // are turned off for the drag so the raycast keeps reaching this control.
             if(fireButton.collider.name == "AmmoControl" && !lidControlTouched) {
            if(!ammoControlTouched) {            
            ammoControlTouched = true;
            ammoControlOriginalPosition = fireButton.point.y;
            gunBodyColliders.SetActiveRecursively(false);
         }
         
         ammoControlCurrentPosition = fireButton.point.y;
         
         // The offset is the vertical travel since the drag began, positive when the hit point
         // moves up in world y.
         ammoControlOffset = ammoControlCurrentPosition - ammoControlOriginalPosition;
         
         if(ammoAttached) {
            if(!ammoChainNeedsFeeding) {
            // Raising an attached, fed box lifts it by the offset. With more than 9 rounds, it
            // also pulls the belt down twice as far from its feed height while the belt is not
            // below the box height. With 1 to 9 rounds, the low links hide instead.
            if(ammoControlOffset > 0) {
            
   Vector3 cratePosition;
                   float crateY;
                   crateY = ammoCrateReturnPosition + ammoControlOffset;
                   cratePosition = ammoTransform.localPosition;
                   cratePosition.y = crateY;
                ammoTransform.localPosition = cratePosition;
               if(ammo > 0)
               {
               if(ammo > 9) {
                  if(ammoChainTransform.localPosition.y >= ammoChainBoxPosition) {
                  
   Vector3 chainPosition;
                      float chainY;
                      chainY = ammoChainFeedPosition - (ammoControlOffset*2);
                      chainPosition = ammoChainTransform.localPosition;
                      chainPosition.y = chainY;
                   ammoChainTransform.localPosition = chainPosition;
                  }
                  
               if(ammoChainLoaded)
                  ammoChainLoaded = false;
               }
               else {
                  ammoChainLow5.renderer.enabled = false;
                  ammoChainLow4.renderer.enabled = false;
                  ammoChainLow3.renderer.enabled = false;
                  ammoChainLow2.renderer.enabled = false;
                  ammoChainLow1.renderer.enabled = false;
                  
                  if(ammoChainLoaded)
                  ammoChainLoaded = false;
               }
            }
            }
            // More than 0.06 of lift detaches the box, leaving it unchambered and empty; Update
            // then lets it fall.
            if(ammoControlOffset > 0.06f) {
            if(ammoAttached) {
            ammoAttached = false;
            chambered = false;
            ammo = 0;
            audio.PlayOneShot(ammoBoxAttach);
               }
            }
            
            }
          
          //Ammo Chain Moved
          else {
            // A belt waiting to be fed follows the finger at 9× the travel, capped at 1.2; an
            // offset of 0.05 lifts it 0.45 above its box height. Crossing 0.33 sets or clears
            // ammoChainLiftedAboveGun, which decides on release whether the belt loads or drops
            // back.
            if(ammoControlOffset >= 0) {
            
            // More than 0.09 of travel, or any height above the box, takes the belt out of the box
            // so Update's drop can run on release.
            if(ammoControlOffset > 0.09f) {
            if(ammoChainInBox)
            ammoChainInBox = false;
            }
            
            float liftedY = Mathf.Clamp(ammoChainBoxPosition + (ammoControlOffset*9),-10000,1.2f);
            
                   Vector3 liftedPosition;
                   liftedPosition = ammoChainTransform.localPosition;
                   liftedPosition.y = liftedY;
                ammoChainTransform.localPosition = liftedPosition;
            if(ammoChainTransform.localPosition.y > 0.33f) {
            if(!ammoChainLiftedAboveGun)
               ammoChainLiftedAboveGun = true;
            }
            
            if(ammoChainTransform.localPosition.y < 0.33f) {
            if(ammoChainLiftedAboveGun)
               ammoChainLiftedAboveGun = false;
            }
            
            if(ammoChainTransform.localPosition.y > ammoChainBoxPosition) {
            if(ammoChainInBox)
            ammoChainInBox = false;
            }
            
            }
           }
             
          }
          
          //Ammo Crate Moved
          else {
            // A detached box that is still on screen can be held, with its height following the
            // finger from its rest position.
            if(ammoOnscreen)
            {
            
   Vector3 droppedPosition;
                float droppedY;
                droppedY = ammoCrateReturnPosition + ammoControlOffset;
                droppedPosition = ammoTransform.localPosition;
                droppedPosition.y = droppedY;
             ammoTransform.localPosition = droppedPosition;
            }
         }
         }
         
         }
         
}

   /// <summary>
   /// Records the step and shows its text. Steps 1 and 2 also place their hint for the current view
   /// side and fade it in when the tutorial is on. Other hints fade out; steps 4 to 7 fade them
   /// whether or not the tutorial is shown.
   /// </summary>
   public virtual void TutorialStep(int newStep) {
   
   tutorialStep = newStep;
   
      if(tutorialStep == 1) {
      tutorialText.texture = tutorialStep1;
      
      
      if(viewNormal) {
            TutorialArrow.transform.position=new Vector3(0.344f,0.504f,0);
            
            
   float arrowScaleX;
                Vector3 arrowScale;
                arrowScaleX = 0.0652f;
                arrowScale = TutorialArrow.transform.localScale;
                arrowScale.x = arrowScaleX;
             TutorialArrow.transform.localScale = arrowScale;
         
         
         arrowDestination = 0.055f;

      }
      
      else {
            // On the other side, the arrow is mirrored by negating its x scale and glides the
            // opposite way.
            TutorialArrow.transform.position=new Vector3(0.565f,0.504f,0);
            
            
   float arrowScaleX;
                Vector3 arrowScale;
                arrowScaleX = -0.0652f;
                arrowScale = TutorialArrow.transform.localScale;
                arrowScale.x = arrowScaleX;
             TutorialArrow.transform.localScale = arrowScale;
         
         
         arrowDestination = 0.806f;
      }
         if(isTutorialOn) {
            if(!TutorialArrow.enabled)
            StartCoroutine(FadeIn(TutorialArrow));
            if(!arrowAnimating)
            StartCoroutine(AnimateArrow());
            if(TutorialTrigger.enabled)
            StartCoroutine(FadeOut(TutorialTrigger));
         }
      }
      else if (tutorialStep == 2) {
         tutorialText.texture = tutorialStep2;
         if(viewNormal)
            TutorialTrigger.transform.position = new Vector3(0.341f,0.489f,0);
         else
            TutorialTrigger.transform.position = new Vector3(0.6548f,0.489f);
         if(isTutorialOn) {
         if(!TutorialTrigger.enabled)
            StartCoroutine(FadeIn(TutorialTrigger));
            if(TutorialArrow.enabled)
            StartCoroutine(FadeOut(TutorialArrow));
            if(TutorialSlide.enabled)
            StartCoroutine(FadeOut(TutorialSlide));
         }
      }
      
      else if (tutorialStep == 3) {
         tutorialText.texture = tutorialStep3;
         if(isTutorialOn) {
            if(TutorialArrow.enabled)
            StartCoroutine(FadeOut(TutorialArrow));
            if(TutorialSlide.enabled)
            StartCoroutine(FadeOut(TutorialSlide));
            if(TutorialTrigger.enabled)
            StartCoroutine(FadeOut(TutorialTrigger));
         }
      }
      
      else if (tutorialStep == 4) {
         tutorialText.texture = tutorialStep4;
         if(TutorialArrow.enabled)
         StartCoroutine(FadeOut(TutorialArrow));
         if(TutorialSlide.enabled)
         StartCoroutine(FadeOut(TutorialSlide));
         if(TutorialTrigger.enabled)
         StartCoroutine(FadeOut(TutorialTrigger));
      }
      
      else if (tutorialStep == 5) {
         tutorialText.texture = tutorialStep5;
         if(TutorialArrow.enabled)
         StartCoroutine(FadeOut(TutorialArrow));
         if(TutorialSlide.enabled)
         StartCoroutine(FadeOut(TutorialSlide));
         if(TutorialTrigger.enabled)
         StartCoroutine(FadeOut(TutorialTrigger));
      }
      
      else if (tutorialStep == 6) {
         tutorialText.texture = tutorialStep6;
         if(TutorialArrow.enabled)
         StartCoroutine(FadeOut(TutorialArrow));
         if(TutorialSlide.enabled)
         StartCoroutine(FadeOut(TutorialSlide));
         if(TutorialTrigger.enabled)
         StartCoroutine(FadeOut(TutorialTrigger));
      }
      
      else if (tutorialStep == 7) {
         tutorialText.texture = tutorialStep7;
         if(TutorialArrow.enabled)
         StartCoroutine(FadeOut(TutorialArrow));
         if(TutorialSlide.enabled)
         StartCoroutine(FadeOut(TutorialSlide));
         if(TutorialTrigger.enabled)
         StartCoroutine(FadeOut(TutorialTrigger));
      }
   }
   
   /// <summary>
   /// Raises alpha from 0 to 0.5 in steps of 0.025, one per frame (20 frames), then sets exactly
   /// 0.5.
   /// </summary>
   public virtual IEnumerator FadeIn(GUITexture fadeIn) {
   Color fadeColor = fadeIn.color;
   fadeColor.a = 0;
   fadeIn.color = fadeColor;
      fadeIn.enabled = true;
      for(float alpha = 0;alpha < 0.5f; alpha+= 0.025f)
      {
         fadeColor = fadeIn.color;
         fadeColor.a = alpha;
         fadeIn.color = fadeColor;
         yield return null;
      }
      fadeColor = fadeIn.color;
      fadeColor.a = 0.5f;
      fadeIn.color = fadeColor;
   
   }
   
   /// <summary>
   /// Lowers alpha from 0.5 over 20 frames and disables the texture. It then restores alpha 0.5, so
   /// later direct enables, such as the arrow in AnimateArrow, show it at 0.5.
   /// </summary>
   public virtual IEnumerator FadeOut(GUITexture fadeOut) {
      Color fadeColor;
      for(float alpha = 0.5f;alpha > 0; alpha-= 0.025f)
      {
         fadeColor = fadeOut.color;
         fadeColor.a = alpha;
         fadeOut.color = fadeColor;
         yield return null;
      }
      fadeOut.enabled = false;
      fadeColor = fadeOut.color;
      fadeColor.a = 0.5f;
      fadeOut.color = fadeColor;
      
   }
   /// <summary>
   /// Looks up the camera control script on the main camera and the animated texture script on the
   /// muzzle flash, then hides the flash until Flash shows it.
   /// </summary>
   public virtual void Main () {
      cameraControlScript = mainCamera.GetComponent(typeof(MG3CameraControl)) as MG3CameraControl;
      newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
      newMuzzleFlash.active = false;
   }
}
