/*
 * Drives a touch-controlled flamethrower in a Unity scene. Update reads mouse or touch input and
 * sends taps to GUI hit tests and physics raycasts, and sends drags on the wheel colliders to the
 * valve. A full turn of the valve starts FillTank, which animates the gauge and then sets ammo to
 * 17. With the pilot lit, holding the trigger runs PrepFireGun, then FireGun, then a repeating
 * ConstantFireTimer chain that drains fuel until release or empty, when FlameOff ends the flame.
 * Shared flags such as isBusy, isFiring, flameOn, zooming, movingToOtherSide and isSettingsMenu
 * decide which input each coroutine accepts, and slow motion scales Time.timeScale and
 * slowMoFactor together so waits keep their real-time pace.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FlamerConstructor : MonoBehaviour {
   /// <summary>
   /// Stays false until the first mouse release after loading. Every input branch in Update except
   /// that release checks it, so a touch carried over from the previous scene is ignored.
   /// </summary>
   public bool firstTouch;
   
   /// <summary>
   /// Screen position of the latest press, set in Update before any Check method runs. All GUI hit
   /// tests read it instead of the live mouse position.
   /// </summary>
   private Vector3 fingerPos;
   
   public GameObject gunBody;
   public GameObject flameLoop;
   public GameObject pilot;
   public GameObject wheel;
   public GameObject gunBack;

   /// <summary>
   /// Local position of the flame effect, cached in Start. ToggleOtherSide moves the flame -0.25 on
   /// z from it for the rear view and puts it back for the front view.
   /// </summary>
   public Vector3 flameLoopOriginalPosition;
   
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
   
   //Tutorial
   public GUITexture tutorialText;
   public Texture2D tutorialStep1;
   public Texture2D tutorialStep2;
   public Texture2D tutorialStep3;
   public Texture2D tutorialStep4;
   
   public GUITexture TutorialPilot;
   public GUITexture TutorialTrigger;
   public GUITexture TutorialWheel;
   
   /// <summary>
   /// Current tutorial stage, 1 to 4 as handled in TutorialStep. It is kept while the tutorial is
   /// hidden, so ToggleTutorialObjects resumes at the same stage.
   /// </summary>
   public int tutorialStep = 1;
   public bool isTutorialOn;
   public bool arrowAnimating;
   
   public float arrowDestination;
   
   
   public Texture2D pilotNormal;
   public Texture2D pilotReverse;
   
   public Texture2D wheelNormal;
   public Texture2D wheelReverse;
   
   public Texture2D triggerNormal;
   public Texture2D triggerReverse;
   
   public bool firstBulletFired;
   public bool tempObjectsShowing;
  
   public GUITexture silencerAttachedGUI;
   public Texture2D silencerAttachedTexture;
   public Texture2D silencerDetachedTexture;
   
   public GUITexture fireModeGUI;
   public Texture2D autoFireTexture;
   public Texture2D round3Texture;
   
   public GUITexture knifeAttachedGUI;   
   
   public Transform cameraTransform;
         
   //AMMO
   public GUITexture clipIndicator;
   /// <summary>
   /// Gauge textures chosen by fuel level through the switch in UpdateClip, one for each value from
   /// 0 to 17.
   /// </summary>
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
   /// <summary>
   /// Fuel level, 0 to 17 in normal use. It stays 0 while the tank fills and only becomes 17 when
   /// FillTank finishes; every firing path requires it to be above zero.
   /// </summary>
   public int ammo;
   
   
   //Swiping
   private int downX, downY;
   private int upX, upY;
   private int mouseX, mouseY;
   private float touch1, touch2, touch3;
   
   //AUDIO
   public AudioClip gunShot;
   public AudioClip loopSound;
   public AudioClip loopEnd;
   public AudioClip emptyClick;
   public AudioClip wheel1;
   public AudioClip wheel2;
   public AudioClip wheel3;
   public AudioClip reload1;
   public AudioClip reload2;  
   public AudioClip reload3;
   
   public AudioClip menuSound1;
   public AudioClip menuSound2;
   
   public AudioClip pilotLight;
   public AudioClip tankFillingSound;
   
   
   public bool triggerHeldDown;
   public bool autoFireHold;
   
   public bool is3Round;
   
   public bool isSettingsMenu;
   public bool isAccessoriesMenu;
   
   public bool isSwiping;
   /// <summary>
   /// True for the 1 s after a flame ends, set by TriggerHold. While set, firing, the scene
   /// colliders and Reload are all refused.
   /// </summary>
   public bool isFiring;
   /// <summary>
   /// Held by Reload, FillTank and ToggleSettings. While it is set, firing, reloading, opening
   /// settings and shake-firing are refused.
   /// </summary>
   public bool isBusy;
   
   public bool userSliding;
   public bool triggerSliding;
   
   public bool chambered;
   public bool unlimitedAmmo;
   
   public bool regularThumbstick;
   
   
   public bool triggerPulledBack;
   public bool silenced;
   
   public bool knifeActive;
   
   public bool flameOn;
   public bool pilotLit;
   
   /// <summary>
   /// Set by CameraKickBack once the Fire animation has had 0.5 s. CameraKickReturn reads it
   /// together with isMoving to decide whether to wait before playing Return.
   /// </summary>
   public bool isBack;
   public bool isMoving;
   
   public bool tankFilling;
   
   public bool wheelSound1Played;
   public bool wheelSound2Played;
   public bool wheelSound3Played;
   public bool wheelSound4Played;
   
   public bool zooming;
   public bool zoomedIn;
   public bool zoomedOut;
   
   public bool isSlowMo;
   
   /// <summary>
   /// Record which wheel collider the current drag started on. Clearing both on release makes the
   /// next touch store a fresh reference x in SlideTouch.
   /// </summary>
   public bool wheelTopTouched;
   public bool wheelBottomTouched;

   public bool triggerOffsetCalc;
   public bool hammerSoundHasTriggered;
   /// <summary>
   /// When true, the reload button and a shake run Bump instead of their usual action; the flag is
   /// cleared before each bump.
   /// </summary>
   public bool needsBump;
   
   public bool topLock;
   
   public bool movingToOtherSide;
   
   /// <summary>
   /// True for the front view. ToggleOtherSide flips it, and FireGun, FlameOff and TutorialStep
   /// choose textures and positions from it.
   /// </summary>
   public bool viewNormal = true;
   /// <summary>
   /// Z offset added to originalCameraPosition, which Update eases the camera toward: 0 for the
   /// front view, 3.4 for the rear view and 1.62 during a switch.
   /// </summary>
   public float viewDifferentOffset;
   /// <summary>
   /// Extra height Update adds while not zoomed. It is 0.175 only during a side switch, giving the
   /// camera a small lift.
   /// </summary>
   public float viewHeightJumpOffset;
   
   public int zoomDirection;
   public int zoomPivot;
   
   public int triggerTapReference;
   public int currentTapReference;
   
   public int bulletsFired;
   
   public int ejectShellReference = 1;
   public int ejectBulletReference = 1;
   
   public float slideCalc;
   public float slideReturnPosition;
   
   public float triggerOffset;
   public float triggerCalc;
   public float triggerReturnPosition;
   
   /// <summary>
   /// 1 at normal speed and 0.25 in slow motion, matching Time.timeScale. Waits are multiplied by
   /// it and camera lerps divided by it so both keep their real-time pace: 0.016 × 0.25 = 0.004
   /// scaled seconds at time scale 0.25 is still 0.016 real seconds.
   /// </summary>
   public float slowMoFactor;
   
   public float inputAcceleration;
   
   /// <summary>
   /// Low-pass filtered accelerometer axes kept across FixedUpdate calls. The raw reading minus
   /// these values gives the sudden part used for shake detection.
   /// </summary>
   public float myAccelerometer1, myAccelerometer2, myAccelerometer3;   
   /// <summary>
   /// Time of the last accepted shake, used for a 0.5 s lockout.
   /// </summary>
   public float lastTime;
   
   public float topLockOffset;

   public float animationFrameTime;
    
   /// <summary>
   /// Alternates between 1 and 2 in CheckAutoFire, so fuel drops only on every other tick.
   /// </summary>
   public int ammoUpdateReference;
   /// <summary>
   /// Frame index 0 to 3 for the pilot flame texture, advanced each FixedUpdate while the pilot is
   /// lit.
   /// </summary>
   public int pilotAnimationReference;
    

   /// <summary>
   /// Wheel angle in degrees, 0 after Reload and stepped down by 10 per drag step. UpdateValve maps
   /// it to clicks and the tank fill, and Update stops calling SlideTouch once it reaches -360.
   /// </summary>
   public float valveRotationQuotient;
   public float speed = 5.0f;
    
   /// <summary>
   /// Camera position captured in Start. All view offsets in Update and ReturnCamera are relative
   /// to it.
   /// </summary>
   public Vector3 originalCameraPosition;
    
   public float originalWheelTopTouchPosition;
   public float originalWheelBottomTouchPosition;
   
   /// <summary>
   /// Must be set before Start runs, because Start writes its thumbstickDirection; Main fills it
   /// from the camera's component.
   /// </summary>
   public FlamerCameraControl cameraControlScript;

   public Vector3 swipeVector = Vector3.zero;
   public float deceleration = 0.8f;
   
   public FlameLoopScript flameLoopScript;

   /// <summary>
   /// On pause it sets a 120000 ms continue window and ends the analytics session; on resume it
   /// starts a session again.
   /// </summary>
   public virtual void OnApplicationPause (bool paused)
   {
      bool pause = true;
      if (paused == pause)
      {
         FlurryAndroid.setContinueSessionMillis(120000);
         FlurryAndroid.onEndSession();
      }
      else
         FlurryAndroid.onStartSession("FLURRY_API_KEY");
   }

   /// <summary>
   /// Builds the state later input depends on: the flame script reference, the camera's home
   /// position, the flame's home position and the stored thumbstick direction.
   /// </summary>
   public virtual void Start () {
      FlurryAndroid.onPageView();
      FlurryAndroid.logEvent("Launched Gun - FlameThrower", false);
      
      Screen.orientation = ScreenOrientation.LandscapeLeft;
      
      // The flame script is added at runtime and then fetched, so flameLoopScript is ready for
      // FireGun and FlameOff.
      flameLoop.AddComponent("FlameLoopScript");
      flameLoopScript = flameLoop.GetComponent(typeof(FlameLoopScript)) as FlameLoopScript;
      
      chambered = true;
      
      originalCameraPosition = mainCamera.transform.position;
        
        slowMoGUI.texture = fastMo2DTexture;
        // The tank starts empty, so the valve must be turned before the first flame.
        ammo = 0;
        unlimitedAmmo = false;
      
        userSliding = false;
        triggerSliding = false;
      
        triggerPulledBack = false;
      
        gunBody.animation.wrapMode = WrapMode.ClampForever;
      
        cacheReturnPosition();
      
        cameraTransform = mainCamera.transform;
      
        isSettingsMenu = false;
      settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
      unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        // GetFloat returns 0 for a key that was never saved, which falls into the else branch and
        // gives the regular direction; only a stored -1 inverts it.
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
      
      slowMoFactor = 1f;
      Time.timeScale = 1f;
      slowMoFactor = 1f;
      flameLoopOriginalPosition = flameLoop.transform.localPosition;
   }   
   
   public virtual void cacheReturnPosition()
   {
   }
   
   public virtual void FixedUpdate ()
   {     
      // Exponential moving average that gives each new sample a weight of 0.1. With a steady
      // reading of 1 and a filtered value of 0, the filtered value becomes 0.1, then 0.19, and so
      // on.
      myAccelerometer1 = (Input.acceleration.x * 0.1f) + (myAccelerometer1 * (1.0f-0.1f));
      myAccelerometer2 = (Input.acceleration.y * 0.1f) + (myAccelerometer2 * (1.0f-0.1f));
      myAccelerometer3 = (Input.acceleration.z * 0.1f) + (myAccelerometer3 * (1.0f-0.1f));
      
      float deltaX = Input.acceleration.x - myAccelerometer1;
      float deltaY = Input.acceleration.y - myAccelerometer2;
      float deltaZ = Input.acceleration.z - myAccelerometer3;
      
      // Size of the jump away from the filtered value. A shake must reach 2.2 (Input.acceleration
      // is in units of g) and come more than 0.5 s after the last accepted one.
      float shake = Mathf.Sqrt(deltaX*deltaX + deltaY*deltaY + deltaZ*deltaZ);
      if (shake >= 2.2f && Time.time > (lastTime + 0.5f))
        {
            // A shake works as the fire button unless a bump is pending, in which case it performs
            // the bump instead.
            if (!needsBump && !isFiring && !isBusy)
            FireFromButton();
            if(needsBump)
            {
                needsBump = false;
                StartCoroutine(Bump());
            }
            
            lastTime = Time.time;
        }
        
        if(pilotLit)
        {
            // Cycles the pilot texture offset through 0, 0.03125, 0.0625 and 0.09375, one frame
            // per physics step.
            pilotAnimationReference++;
            pilotAnimationReference %= 4;
            pilot.renderer.material.SetTextureOffset("_MainTex", new Vector2(pilotAnimationReference * 0.03125f, 0));
        }
   }
   
   public virtual void Update () 
   {
      if(!zoomedIn)
      {
      // Eases the camera toward its home plus the side offsets unless the flame is on. Dividing by
      // slowMoFactor cancels the smaller deltaTime in slow motion. The test leaves out the height
      // offset, so during a switch the lerp keeps running until viewHeightJumpOffset is back to 0.
      if((mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset)) && !flameOn)
         cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
      }
      else
      {
      // When zoomed, only z is compared and no height lift is applied.
      if((mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) && !flameOn)
         cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
      }
        
      // The back key returns to gun selection through the loading scene. Time scale is reset first
      // so slow motion does not carry into the next scene.
      if(Input.GetKeyUp(KeyCode.Escape) && firstTouch)
      {
         Time.timeScale = 1.0f;
         PlayerPrefs.SetString("LoadLevel", "GunSelection4");
         audio.PlayOneShot(menuSound1);
         Application.LoadLevel("Loading");
      }
      
      if(Input.GetKeyUp(KeyCode.Menu) && firstTouch)
      {
         audio.PlayOneShot(menuSound1);
         StartCoroutine_Auto(ToggleSettings());
      }
      
      // Each press stores its position and sends it to the hit tests that match the menu state. In
      // the main view the GUI checks run first and CheckColliders then raycasts into the scene.
      if(Input.GetMouseButtonDown(0) && firstTouch)
      {
         downX = (int)Input.mousePosition.x;
         downY = (int)Input.mousePosition.y;
         fingerPos = Input.mousePosition;

            
            if(!isSettingsMenu)
            {
            CheckTutorial();
            CheckOtherSide();
         CheckZoom();
               CheckSettings();
               CheckFireButton();
               CheckReloadButton();
               
               CheckColliders();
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
      
      // The else pairs with the inner firstTouch test, so the first release after loading only
      // sets firstTouch and does nothing else.
      if(Input.GetMouseButtonUp(0))
      if(firstTouch)
      {
         // A release clears triggerHeldDown, which stops the ConstantFireTimer chain at its next
         // tick, and opens a 0.11 s autoFireHold window.
         triggerTapReference++;
         triggerHeldDown = false;
         bulletsFired = 0;
         StartCoroutine_Auto(AutoFireHold());
            wheelTopTouched = false;
            wheelBottomTouched = false;
            
            GUIFireButton.texture = fireButtonInactiveGUI;
            
         upX = (int)Input.mousePosition.x;
         upY = (int)Input.mousePosition.y;
            
            if(!isSettingsMenu)
               if(flameOn)
                  FlameOff();
      }
      else
         firstTouch = true;
        
      if(Input.GetMouseButton(0) && firstTouch)
      {
            mouseX = (int)Input.mousePosition.x;
            mouseY = (int)Input.mousePosition.y;
            
            // Dragging turns the valve only in the main view and only until it reaches -360
            // degrees; Reload sets it back to 0.
            if(!isSettingsMenu && valveRotationQuotient > -360)
            SlideTouch();
      }
   }
   
   /// <summary>
   /// Resets the time scale before loading, the same way as the back key handler.
   /// </summary>
   public virtual void CheckBackToGunSelection()
   {
      if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
      {
         Time.timeScale = 1.0f;
         PlayerPrefs.SetString("LoadLevel", "GunSelection4");
         audio.PlayOneShot(menuSound1);
         Application.LoadLevel("Loading");
      }
   }
   
   public virtual void CheckZoom()
   {
      if(GUIZoomButton.guiTexture.HitTest(fingerPos))
      {
         // While zooming is true, another tap cannot start a second zoom animation alongside the
         // first.
         if(!zooming)
         {
            StartCoroutine_Auto(Zoom());
            cameraControlScript.SetNavigate(false);
         }
      }
   }
   
   /// <summary>
   /// Toggles zoom by stepping the field of view once per wait. Zooming out runs 9, 10 up to 17 and
   /// settles at 18.25; zooming in runs 18.2, 17.2 down to 10.2 and settles at 9.175. zooming stays
   /// true for the whole animation.
   /// </summary>
   public virtual IEnumerator Zoom()
   {
      if(zoomedIn)
      {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            
            GUIZoomButton.texture = zoomButtonInactiveGUI;
            if(!silenced && !knifeActive)
               cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
            else
               cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
         for(int i = 9; i < 18; i += 1){
            mainCamera.fieldOfView = i;
            yield return new WaitForSeconds(0.016f * slowMoFactor);
         }
         mainCamera.fieldOfView = 18.25f;
            zooming = false;
            
      }
      else
      {
         // Tutorial and zoom exclude each other: zooming in hides the tutorial, and showing the
         // tutorial zooms out.
         if(isTutorialOn)
            ToggleTutorialObjects();
         
            zooming = true;
         zoomedIn = true;
            
            GUIZoomButton.texture = zoomButtonActiveGUI;
            
            cameraControlScript.zoomedIn = true;
         
            cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
         for(float i = 18.2f; i > 10; i -= 1){
            mainCamera.fieldOfView = i;
            yield return new WaitForSeconds(0.016f * slowMoFactor);
         }
         mainCamera.fieldOfView = 9.175f;
         	zooming = false;
            
      }
   }
   
   public virtual void CheckSlowMo()
   {
      if(slowMoGUI.guiTexture.HitTest(fingerPos))
      {
         SlowMo();
         cameraControlScript.SetNavigate(false);
      }
   }
   
   /// <summary>
   /// Toggles between time scale 1 and 0.25, keeping slowMoFactor, the touch pad factor, camera
   /// speed and audio pitch in step; leaving slow motion restores pitch 1 and speed 1.
   /// </summary>
   public virtual void SlowMo()
   {
            if(isSlowMo)
            {
               audio.PlayOneShot(menuSound1);
                isSlowMo = false;
                cameraControlScript.moveTouchPad.slowMoFactor = 1.0f;
               slowMoGUI.texture = fastMo2DTexture;
                audio.pitch = 1;
                Time.timeScale = 1.0f;
               slowMoFactor = 1.0f;
                cameraControlScript.speed = 1;
                animationFrameTime = 0.016f;
            }
            else
            {
               audio.PlayOneShot(menuSound2);
                isSlowMo = true;
                cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
               slowMoGUI.texture = slowMo2DTexture;
                Time.timeScale = 0.25f;
               slowMoFactor = 0.25f;
                audio.pitch = 0.75f;
                cameraControlScript.speed = 2;
                animationFrameTime = 0.01f;
             }
   }
   
   public virtual void CheckLimitedAmmo()
   {
      if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
      {
         LimitAmmo();
         cameraControlScript.SetNavigate(false);
      }
   }
   
   /// <summary>
   /// Turning unlimited on fills the gauge to 17 at once; turning it off keeps the current level.
   /// The repeated refill happens in UpdateClip when the level reaches 1.
   /// </summary>
   public virtual void LimitAmmo()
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
            ammo = 17;
            UpdateClip();
         }
   }
   
   public virtual void CheckThumbstick()
   {
      if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
      {
         SetThumbstick();
         cameraControlScript.SetNavigate(false);
      }
   }
   
   /// <summary>
   /// Saves the choice so Start restores it on the next launch.
   /// </summary>
   public virtual void SetThumbstick()
   {
         if(regularThumbstick)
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
    
   public virtual void CheckOtherSide()
   {
      if(otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
         StartCoroutine_Auto(ToggleOtherSide());
   }
   
   /// <summary>
   /// Switches between front and rear views in two stages. It first sets a 1.62 offset with a 0.175
   /// lift that Update eases toward and waits 0.25 s of real pace. It then swaps the visible
   /// renderers, moves the flame and tutorial hints, turns the camera to y = 180 or 0 and sets the
   /// final offset. movingToOtherSide blocks another toggle until 0.2 s after the swap.
   /// </summary>
   public virtual IEnumerator ToggleOtherSide()
   {
      movingToOtherSide = true;
      if(viewNormal)
      {
         viewNormal = false;
         viewDifferentOffset = 1.62f;
         viewHeightJumpOffset = 0.175f;
         yield return new WaitForSeconds(0.25f * slowMoFactor);
         
         gunBack.renderer.enabled = true;
         wheel.renderer.enabled = false;
         gunBody.renderer.enabled = false;
         
         flameLoop.transform.localPosition = flameLoopOriginalPosition + new Vector3(0, 0, -0.25f);
         
         // Offset 0.5 in y selects the other half of the clip texture for the rear view. FireGun
         // and FlameOff keep using the half that matches viewNormal.
         clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
         
         if(isTutorialOn)
         {
            // GUITexture positions are fractions of the screen; the rear view uses mirrored x
            // values for the hints.
            TutorialTrigger.transform.position = new Vector3(0.76f, TutorialTrigger.transform.position.y, TutorialTrigger.transform.position.z);
            TutorialWheel.transform.position = new Vector3(0.6509f, TutorialWheel.transform.position.y, TutorialWheel.transform.position.z);
            TutorialPilot.transform.position = new Vector3(0.1501f, TutorialPilot.transform.position.y, TutorialPilot.transform.position.z);
            
            TutorialTrigger.texture = triggerReverse;
            TutorialWheel.texture = wheelReverse;
            TutorialPilot.texture = pilotReverse;
         }
         
         int rotationQuotient = 180;
         Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
         cameraAngles.y = rotationQuotient;
         mainCamera.transform.localEulerAngles = cameraAngles;
         viewDifferentOffset = 3.4f;
         viewHeightJumpOffset = 0;
         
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
         
         flameLoop.transform.localPosition = flameLoopOriginalPosition;
         
         if(isTutorialOn)
         {
            TutorialTrigger.transform.position = new Vector3(0.067f, TutorialTrigger.transform.position.y, TutorialTrigger.transform.position.z);
            TutorialWheel.transform.position = new Vector3(0.1475f, TutorialWheel.transform.position.y, TutorialWheel.transform.position.z);
            TutorialPilot.transform.position = new Vector3(0.6871f, TutorialPilot.transform.position.y, TutorialPilot.transform.position.z);
            
            TutorialTrigger.texture = triggerNormal;
            TutorialWheel.texture = wheelNormal;
            TutorialPilot.texture = pilotNormal;
         }
         
         wheel.renderer.enabled = true;
         gunBody.renderer.enabled = true;
         
         clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
         
         int rotationQuotient = 0;
         Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
         cameraAngles.y = rotationQuotient;
         mainCamera.transform.localEulerAngles = cameraAngles;
         viewDifferentOffset = 0;
         viewHeightJumpOffset = 0;
         
         yield return new WaitForSeconds(0.2f);
         movingToOtherSide = false;
      }
   }
   
   /// <summary>
   /// Eases the camera back to its home position in 31 steps, each covering a Time.deltaTime × 25
   /// fraction of the remaining distance.
   /// </summary>
   public virtual IEnumerator ReturnCamera()
   {
        int zoomLerp = 1;
        while(zoomLerp < 32)
        {
         cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
         yield return new WaitForSeconds(0.016f * slowMoFactor);
         zoomLerp++;
        }
   }
   
   /// <summary>
   /// Only opens the menu. It does nothing when the menu is already open or another action holds
   /// isBusy.
   /// </summary>
   public virtual void CheckSettings()
   {
      if(GUISettingsButton.guiTexture.HitTest(fingerPos))
         if(!isSettingsMenu)
            if(!isBusy)
         StartCoroutine_Auto(ToggleSettings());
   }
   
   /// <summary>
   /// isBusy is held for one frame, so the same tap cannot both open the menu and be handled by
   /// another check. Opening the menu also hides the tutorial.
   /// </summary>
   public virtual IEnumerator ToggleSettings()
   {
      isBusy = true;
      
      if(isSettingsMenu)
      {
         // With the accessories panel open, closing only clears the two menu flags and hides that
         // panel; the settings toggles stay as they were.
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
   /// A tap anywhere outside the settings panel closes the menu, except a tap on the gun selection
   /// button, which CheckBackToGunSelection handles.
   /// </summary>
   public virtual void CheckCloseSettings()
   {
      
      if(!settingsMenuGUI.guiTexture.HitTest(fingerPos))
      if(isSettingsMenu)
      {
         if(!GUIControlSelectGun.guiTexture.HitTest(fingerPos))
         {
               StartCoroutine_Auto(ToggleSettings());
         }
      }
   }
   
   public virtual void CheckTutorial()
   {
      if(GUITutorialButton.guiTexture.HitTest(fingerPos))
         ToggleTutorialObjects();
   }
   
   /// <summary>
   /// Showing the tutorial first leaves slow motion and zoom, then displays the hint for the stored
   /// step. Hiding it fades out each visible hint, and FadeOutGUITexture disables the hint at the
   /// end.
   /// </summary>
   public virtual void ToggleTutorialObjects()
   {
      if(!isTutorialOn)
      {
         if(isSlowMo)
            SlowMo();
         
         GUITutorialButton.texture = tutorialButtonActiveGUI;
         isTutorialOn = true;
         tutorialText.enabled = true;
         
         if(zoomedIn)
            StartCoroutine(Zoom());
         
         TutorialStep(tutorialStep);
      }
      else
      {
         isTutorialOn = false;
         tutorialText.enabled = false;
         GUITutorialButton.texture = tutorialButtonInactiveGUI;
         
         if(TutorialWheel.enabled)
            StartCoroutine_Auto(FadeOutGUITexture(TutorialWheel));
         
         if(TutorialPilot.enabled)
            StartCoroutine_Auto(FadeOutGUITexture(TutorialPilot));
         
         if(TutorialTrigger.enabled)
            StartCoroutine_Auto(FadeOutGUITexture(TutorialTrigger));
      }
   }
   
   /// <summary>
   /// Marks the trigger as held before trying to fire; PrepFireGun checks this flag again after its
   /// delay.
   /// </summary>
   public virtual void CheckFireButton()
   {
      if(GUIFireButton.guiTexture.HitTest(fingerPos))
      {
         triggerHeldDown = true;
         if(!isBusy)
            if(!isFiring)
               FireFromButton();
      }
   }
   
   /// <summary>
   /// Fires only when idle, with fuel and with the pilot lit; other idle cases play the empty
   /// click. A flame that is already on is not restarted, and the button shows pressed in every
   /// idle case.
   /// </summary>
   public virtual void FireFromButton()
   {
      if(!isBusy)
      {
         if(!isFiring)
         {
            if(ammo > 0)
            {
               if(pilotLit)
               {
               if(!flameOn)
                  StartCoroutine_Auto(PrepFireGun());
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
            GUIFireButton.texture = fireButtonActiveGUI;
         }
      }
   }
   
   public virtual IEnumerator AutoFireHold()
   {
      autoFireHold = true;
      yield return new WaitForSeconds(0.11f);
      autoFireHold = false;
   }
   
   /// <summary>
   /// One tick of sustained fire: after 0.65 s of real pace it re-checks the trigger.
   /// </summary>
   public virtual IEnumerator ConstantFireTimer()
   {
      yield return new WaitForSeconds(0.65f * slowMoFactor);
      CheckAutoFire();
   }
   
   /// <summary>
   /// While the trigger is held and fuel remains, it plays the loop sound and schedules the next
   /// tick, lowering fuel on alternate ticks. From ammoUpdateReference 0 the sequence is 1 (drop),
   /// 2, 1 (drop), so a full 17 lasts about 34 ticks, roughly 22 s at normal speed. At zero it ends
   /// the flame and shows tutorial step 4.
   /// </summary>
   public virtual void CheckAutoFire()
   {
      if(triggerHeldDown)
      {
         if(ammo > 0)
         {
            PlayLoopSound();
            ammoUpdateReference = (ammoUpdateReference % 2) + 1;
            if(ammoUpdateReference == 1)
            {
               ammo--;
               UpdateClip();
            }
            StartCoroutine_Auto(ConstantFireTimer());
         }
         else
         {
            FlameOff();
            audio.PlayOneShot(emptyClick);
            TutorialStep(4);
         }
       
      }
   }
   
   /// <summary>
   /// When a bump is pending the button performs it; otherwise it starts Reload if nothing else
   /// holds isBusy.
   /// </summary>
   public virtual void CheckReloadButton()
   {
      if(GUIControlReload.guiTexture.HitTest(fingerPos))
      {
         if(!needsBump)
         {
            cameraControlScript.SetNavigate(false);
            if(!isBusy)
               StartCoroutine_Auto(Reload());
         }
         else
         {
                needsBump = false;
                StartCoroutine_Auto(Bump());
         }
      }
   }
   
   /// <summary>
   /// Plays the reload animation with two sounds 1.15 s apart while holding isBusy. The valve angle
   /// and its click flags are reset even when the busy or firing test skipped the animation, so the
   /// wheel can be turned again from 0.
   /// </summary>
   public virtual IEnumerator Reload()
   {
      if(!isBusy)
      {
        if(!isFiring)
        {
         isBusy = true;
         // The tank is emptied straight away.
         ammo = 0;
         UpdateClip();
         gunBody.animation.Rewind("Reload");
         gunBody.animation.Play("Reload");
         audio.PlayOneShot(reload1);
         yield return new WaitForSeconds(1.15f);
         audio.PlayOneShot(reload2);
         clipFull.active = true;
         isBusy = false;
        }
      }
        
        wheelSound1Played = false;
        wheelSound2Played = false;
        wheelSound3Played = false;
        wheelSound4Played = false;
        valveRotationQuotient = 0;
      UpdateValve();
      
      TutorialStep(1);
   }
   
   /// <summary>
   /// Animates the gauge from 0 to 17 over 18 steps of 0.16 s, about 2.9 s. ammo goes back to 0
   /// after each display so fire checks still see an empty tank, and only after the loop does it
   /// become 17. The last step already shows 17, so no final UpdateClip is needed.
   /// </summary>
   public virtual IEnumerator FillTank()
   {
      if(pilotLit)
         TutorialStep(3);
      else
         TutorialStep(2);
      
      isBusy = true;
      tankFilling = true;
      audio.PlayOneShot(tankFillingSound);
      for(int i = 0; i < 18; i++)
      {
            ammo = i;
            UpdateClip();
            ammo = 0;
            yield return new WaitForSeconds(0.16f);
      }
        ammo = 17;
      isBusy = false;
      tankFilling = false;
   }
   
   /// <summary>
   /// Refills to 17 and plays the bump animation, using the top-lock version when topLock is set.
   /// </summary>
   public virtual IEnumerator Bump()
   {
        ammo = 17;
        UpdateClip();
      audio.PlayOneShot(reload3);
      if(!topLock)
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
   /// Raycasts from the press position for up to 5 units and acts on the collider name.
   /// TriggerControl follows the same rules as FireFromButton, and PilotControl toggles the pilot
   /// light.
   /// </summary>
   public virtual void CheckColliders()
   {
      if(!isFiring)
      {
      Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
      RaycastHit hit = new RaycastHit();
      
      if(Physics.Raycast(ray, out hit, 5))
      {
         Transform objectHit = hit.transform;
         
            if(hit.collider.name == "TriggerControl")
            {
               triggerHeldDown = true;
               cameraControlScript.SetNavigate(false);
               
               if(!isBusy)
                  if(!isFiring)
                  {
                     if(ammo > 0)
                     {
                        if(pilotLit)
                        {
                           if(!flameOn)
                        StartCoroutine_Auto(PrepFireGun());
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
            
            if(hit.collider.name == "PilotControl")
            {
               if(pilotLit)
               {
                  pilotLit = false;
                  audio.PlayOneShot(pilotLight);
                  pilot.active = false;
                  
                  // Putting out the pilot while there is fuel, or while the tank fills, sends the
                  // tutorial back to the lighting step.
                  if(ammo > 0 || tankFilling)
                     TutorialStep(2);
               }
               else
               {
                  pilotLit = true;
                  audio.PlayOneShot(pilotLight);
                  pilot.active = true;
                  
                  // Lighting the pilot advances to step 3 only when there is fuel to fire.
                  if(isTutorialOn)
                     if(ammo > 0 || tankFilling)
                     TutorialStep(3);
               }
            }
         }
      }
   }
   
   
   
   
   /// <summary>
   /// Waits 0.1 s and fires only if the trigger is still held, so a tap released within that time
   /// does not light the flame.
   /// </summary>
   public virtual IEnumerator PrepFireGun()
   {
      yield return new WaitForSeconds(0.1f);
      if(triggerHeldDown)
      {
         FireGun();
         
         if(isTutorialOn)
            TutorialTrigger.enabled = false;
         
         StartCoroutine_Auto(ConstantFireTimer());
      }
   }
   
    /// <summary>
    /// Starts the flame. It shifts the gun and clip textures to their firing regions, runs the
    /// kick-back and activates the flame object with a fade-in. It also sets the camera flame
    /// offset, 0.65 when zoomed and 0.7 otherwise. flameOn then stops Update from easing the
    /// camera.
    /// </summary>
    public virtual void FireGun()
   {
      audio.PlayOneShot(gunShot);
      
      gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.5f));
      if(viewNormal)
         clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0f));
      else
         clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0.5f));
      
        StartCoroutine_Auto(CameraKickBack());
      
      flameOn = true;
      flameLoop.active = true;
      flameLoopScript.StartCoroutine_Auto(flameLoopScript.FadeIn());
      
      
        
      if(zoomedIn)
         cameraControlScript.flameOffset = 0.65f;
      else
         cameraControlScript.flameOffset = 0.7f;
            
      cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
   }
   
   /// <summary>
   /// isMoving covers the 0.5 s Fire animation, and isBack marks it as finished for
   /// CameraKickReturn.
   /// </summary>
   public virtual IEnumerator CameraKickBack()
   {
        isMoving = true;
        gunBody.animation.Play("Fire");
        yield return new WaitForSeconds(0.5f);
        isMoving = false;
        isBack = true;
   }
   
    
    /// <summary>
    /// If the kick-back is still playing, it waits 0.5 s before the Return animation so the
    /// kick-back is not cut short.
    /// </summary>
    public virtual IEnumerator CameraKickReturn()
    {
        if(isBack && !isMoving)
      {
            gunBody.animation.Play("Return");
         
            yield return new WaitForSeconds(0.3f);
            isBack = false;
      }
        else
        {
         yield return new WaitForSeconds(0.5f);
            gunBody.animation.Play("Return");
         
            yield return new WaitForSeconds(0.3f);
            isBack = false;
        }
    }
   
    /// <summary>
    /// Raises the camera's x to a floor that climbs by 0.03 every 0.016 s until 0.8, leaving x
    /// alone whenever it is already above the floor.
    /// </summary>
    public virtual IEnumerator MoveCamera()
   {
        float moveCalc = 0;
        while(moveCalc < 0.8f)
        {
         if(cameraTransform.position.x < moveCalc)
         {
            Vector3 cameraPosition = cameraTransform.position;
            cameraPosition.x = moveCalc;
            cameraTransform.position = cameraPosition;
         }
         
            yield return new WaitForSeconds(0.016f);
            moveCalc += 0.03f;
        }
   }
   
   public virtual void PlayLoopSound()
   {
        audio.PlayOneShot(loopSound);
   }
   
   /// <summary>
   /// Reverses FireGun and starts TriggerHold, which keeps isFiring true for 1 s so a new flame
   /// cannot start straight away.
   /// </summary>
   public virtual void FlameOff()
   {
        StartCoroutine_Auto(TriggerHold());
      flameLoopScript.StartCoroutine_Auto(flameLoopScript.FadeOut());
      
      StartCoroutine_Auto(CameraKickReturn());
      gunBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
      if(viewNormal)
         clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
      else
         clipFull.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
      cameraControlScript.flameOffset = 0;

      flameOn = false;
   }
   
   public virtual void EjectShell()
   {
   }
    
   public virtual void ShellSpinSlow(GameObject shell)
   {
   }
    
   public virtual void ShellSpinFast(GameObject shell)
   {
   }
   
   /// <summary>
   /// Shows the gauge texture for the current level; levels outside 0 to 17 leave the texture
   /// unchanged. With unlimited fuel, reaching 1 sets the level to 18, and the next drop gives 17,
   /// so the gauge never goes below 1.
   /// </summary>
   public virtual void UpdateClip()
   {
        switch(ammo)
        {
         case 0:   clipIndicator.texture = ammo0; break;
         case 1:   clipIndicator.texture = ammo1;
            if(unlimitedAmmo)
               ammo = 18;
            break;
         case 2:   clipIndicator.texture = ammo2; break;
         case 3:   clipIndicator.texture = ammo3; break;
         case 4:   clipIndicator.texture = ammo4; break;
         case 5:   clipIndicator.texture = ammo5; break;
         case 6:   clipIndicator.texture = ammo6; break;
         case 7:   clipIndicator.texture = ammo7; break;
         case 8:   clipIndicator.texture = ammo8; break;
         case 9:   clipIndicator.texture = ammo9; break;
         case 10:   clipIndicator.texture = ammo10; break;
         case 11:   clipIndicator.texture = ammo11; break;
         case 12:   clipIndicator.texture = ammo12; break;
         case 13:   clipIndicator.texture = ammo13; break;
         case 14:   clipIndicator.texture = ammo14; break;
         case 15:   clipIndicator.texture = ammo15; break;
         case 16:   clipIndicator.texture = ammo16; break;
         case 17:   clipIndicator.texture = ammo17; break;
      }
   }
    
   public virtual void Flash()
   {
   }
   
   public virtual void EjectBullet()
   {
   }
   
   /// <summary>
   /// The wait uses scaled time, so in slow motion this lockout lasts 4 s of real time.
   /// </summary>
   public virtual IEnumerator TriggerHold()
   {
      isFiring = true;
         yield return new WaitForSeconds(1);
      
      isFiring = false;
   }
    
   public virtual void CheckSlide()
   {
   }
    
   public virtual void ToggleFilteredTexture()
   {
    
   }
   
    /// <summary>
    /// Turns the valve by dragging across the wheel colliders: toward larger x on the bottom
    /// collider and toward smaller x on the top one. Each call that passes the stored x subtracts
    /// 10 degrees and stores the new x, so turning counts steps per frame rather than distance.
    /// </summary>
    public virtual void SlideTouch()
    {
      Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
      RaycastHit hit = new RaycastHit();
   
      if(Physics.Raycast(ray, out hit, 5))
      {
         if(hit.collider.name == "WheelControlBottom")
         {
            // The first hit on a collider after a release, or after switching colliders, only
            // records the reference x.
            if(!wheelBottomTouched)
            {
               originalWheelBottomTouchPosition = hit.point.x;
               wheelBottomTouched = true;
               wheelTopTouched = false;
            }
            if(hit.point.x > originalWheelBottomTouchPosition)
            {
               valveRotationQuotient -=10;
               
               originalWheelBottomTouchPosition = hit.point.x;
               
               UpdateValve();
            }
         }
            
         if(hit.collider.name == "WheelControlTop")
         {
            cameraControlScript.SetNavigate(false);
            if(!wheelTopTouched)
            {
               originalWheelTopTouchPosition = hit.point.x;
               wheelTopTouched = true;
               wheelBottomTouched = false;
            }
            if(hit.point.x < originalWheelTopTouchPosition)
            {
               valveRotationQuotient -=10;
               
               originalWheelTopTouchPosition = hit.point.x;
               
               UpdateValve();
            }
         }
            
      }
    }
    
   /// <summary>
   /// Applies the angle to the wheel's z rotation and plays a click when it passes -90, -180 and
   /// -270. From 0, the 36th step reaches -360, passes the -355 test and starts FillTank once. The
   /// four flags prevent repeats until Reload clears them.
   /// </summary>
   public virtual void UpdateValve()
   {
        Vector3 wheelAngles = wheel.transform.eulerAngles;
        wheelAngles.z = valveRotationQuotient;
        wheel.transform.eulerAngles = wheelAngles;
      
      if((valveRotationQuotient < -90) && !wheelSound1Played)
      {
         PlayWheelSound();
         wheelSound1Played = true;
      }
      
      if((valveRotationQuotient < -180) && !wheelSound2Played)
      {
         PlayWheelSound();
         wheelSound2Played = true;
      }
      
      if((valveRotationQuotient < -270) && !wheelSound3Played)
      {
         PlayWheelSound();
         wheelSound3Played = true;
      }
      
      if((valveRotationQuotient <= -355) && !wheelSound4Played)
      {
         PlayWheelSound();
         wheelSound4Played = true;
         
         StartCoroutine_Auto(FillTank());
      }
   }
   
    public virtual void PlayWheelSound()
    {
        // The integer overload excludes the upper bound, so the result is 0, 1 or 2.
        int soundReference = (int)Random.Range(0, 3);
        switch(soundReference)
        {
            case 0: audio.PlayOneShot(wheel1); break;
            case 1: audio.PlayOneShot(wheel2); break;
            case 2: audio.PlayOneShot(wheel3); break;
      }
    }
    
   /// <summary>
   /// Records the step and sets its text even while the tutorial is hidden, so it resumes at the
   /// right place. Steps 1 to 3 place the wheel, pilot or trigger hint on the side matching
   /// viewNormal and fade it in only while the tutorial is on. Step 4 only fades out the trigger
   /// hint.
   /// </summary>
   public virtual void TutorialStep(int newStep)
   {
      tutorialStep = newStep;
      
      switch(tutorialStep)
      {
         case 1:
            tutorialText.texture = tutorialStep1;
            if(viewNormal)
            {
               TutorialWheel.texture = wheelNormal;
               TutorialWheel.transform.position = new Vector3(0.2721f, TutorialWheel.transform.position.y, TutorialWheel.transform.position.z);
            }
            else
            {
               TutorialWheel.transform.position = new Vector3(0.7206f, TutorialWheel.transform.position.y, TutorialWheel.transform.position.z);
               TutorialWheel.texture = wheelReverse;
            }
            
            if(isTutorialOn)
               StartCoroutine_Auto(FadeInGUITexture(TutorialWheel));
         break;
         case 2:
            tutorialText.texture = tutorialStep2;
            if(viewNormal)
            {
               TutorialPilot.texture = pilotNormal;
               TutorialPilot.transform.position = new Vector3(0.7549f, TutorialPilot.transform.position.y, TutorialPilot.transform.position.z);
            }
            else
            {
               TutorialPilot.transform.position = new Vector3(0.2124f, TutorialPilot.transform.position.y, TutorialPilot.transform.position.z);
               TutorialPilot.texture = pilotReverse;
            }
            
            if(isTutorialOn)
            {
               StartCoroutine_Auto(FadeInGUITexture(TutorialPilot));
               StartCoroutine_Auto(FadeOutGUITexture(TutorialWheel));
               
               if(TutorialTrigger.enabled)
                  StartCoroutine_Auto(FadeOutGUITexture(TutorialTrigger));
            }
         break;
         case 3:
            tutorialText.texture = tutorialStep3;
            if(viewNormal)
            {
               TutorialTrigger.transform.position = new Vector3(0.172f, TutorialTrigger.transform.position.y, TutorialTrigger.transform.position.z);
               TutorialTrigger.texture = triggerNormal;
            }
            else
            {
               TutorialTrigger.transform.position = new Vector3(0.8327f, TutorialTrigger.transform.position.y, TutorialTrigger.transform.position.z);
               TutorialTrigger.texture = triggerReverse;
            }
            
            if(isTutorialOn)
            {
               StartCoroutine_Auto(FadeInGUITexture(TutorialTrigger));
               
               if(TutorialPilot.enabled)
                  StartCoroutine_Auto(FadeOutGUITexture(TutorialPilot));
               
               if(TutorialWheel.enabled)
                  StartCoroutine_Auto(FadeOutGUITexture(TutorialWheel));
            }
         break;
         case 4:
            tutorialText.texture = tutorialStep4;
            
            if(TutorialTrigger.enabled)
               if(isTutorialOn)
               StartCoroutine_Auto(FadeOutGUITexture(TutorialTrigger));
         break;
      }
      
   }
   
   /// <summary>
   /// The same fade as FadeOutGUITexture, fixed to the trigger hint.
   /// </summary>
   public virtual IEnumerator TriggerFade()
   {
      float currentTime = 0.5f;
      while(currentTime > 0)
      {
         Color triggerColor = TutorialTrigger.color;
         triggerColor.a = currentTime;
         TutorialTrigger.color = triggerColor;
         yield return null;
         currentTime -= 0.025f;
      }
      TutorialTrigger.enabled = false;
      Color finalColor = TutorialTrigger.color;
      finalColor.a = 0.5f;
      TutorialTrigger.color = finalColor;
   }
   
   /// <summary>
   /// Lowers alpha from 0.5 by 0.025 per frame, about 20 frames, then disables the texture and
   /// resets alpha to 0.5 so it shows normally when enabled again.
   /// </summary>
   public virtual IEnumerator FadeOutGUITexture(GUITexture fadeOut)
   {
      float currentTime = 0.5f;
      while(currentTime > 0)
      {
         Color fadeColor = fadeOut.color;
         fadeColor.a = currentTime;
         fadeOut.color = fadeColor;
         yield return null;
         currentTime -= 0.025f;
      }
      fadeOut.enabled = false;
      Color finalColor = fadeOut.color;
      finalColor.a = 0.5f;
      fadeOut.color = finalColor;
   }
   
   /// <summary>
   /// Sets alpha to 0 before enabling so the texture does not flash at its old alpha, then raises
   /// it by 0.025 per frame up to 0.5.
   /// </summary>
   public virtual IEnumerator FadeInGUITexture(GUITexture fadeIn)
   {
      Color startColor = fadeIn.color;
      startColor.a = 0;
      fadeIn.color = startColor;
      
      fadeIn.enabled = true;
      
      float currentTime = 0f;
      while(currentTime < 0.5f)
      {
         Color fadeColor = fadeIn.color;
         fadeColor.a = currentTime;
         fadeIn.color = fadeColor;
         yield return null;
         currentTime += 0.025f;
      }
      Color finalColor = fadeIn.color;
      finalColor.a = 0.5f;
      fadeIn.color = finalColor;
   }
   
   /// <summary>
   /// Fetches the camera control component from the main camera; the many cameraControlScript calls
   /// need it.
   /// </summary>
   public virtual void Main()
   {
   	cameraControlScript = mainCamera.GetComponent(typeof(FlamerCameraControl)) as FlamerCameraControl;
   }

}
