/*
 * Runs an interactive six-chamber handgun model driven by taps, drags and device shakes: it moves
 * the hammer, trigger, barrel and cartridge objects, plays sounds, and swaps GUI textures for the
 * settings, zoom, slow-motion and five-step tutorial overlays. Update sends each press to the
 * Check* hit tests, each held drag to SlideTouch, and each release to code that resets drag state,
 * while FixedUpdate turns a shake into a reload or a shot. A shot follows a chain: SlideTouch
 * cocks the hammer, PrepFireGun advances chamberPosition and decides whether a live round sits
 * there, and FireGun clears that chamber, decrements ammo and calls UpdateClip and Flash. Reload
 * opens or closes the barrel, and cartridges dragged past a threshold run AnimateShell, which
 * restores ammo and the per-chamber flags. Many coroutines share bool flags such as isBusy,
 * isFiring, zooming, reloading and movingToOtherSide, which keep the same action from starting
 * twice while one is still running.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SWModel3RifleConstructor:MonoBehaviour{
	/// <summary>
	/// Stays false until the first mouse-up, which only sets it true. Until then Update ignores
	/// presses, drags, Escape and Menu, so the touch that opened the scene cannot fire or open a
	/// menu.
	/// </summary>
	public bool firstTouch;
	/// <summary>
	/// Screen position recorded on each mouse-down. Every GUI HitTest in the Check* methods and in
	/// the reload-drag setup uses it, so it marks where the touch started, not where the finger is
	/// now.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Set in Start from two PlayerPrefs integer keys. It is true when either key equals 1.
	/// </summary>
	public bool hasBaseWeaponPack=false;
	public GameObject gunBody;
	public GameObject hammer;
	public GameObject trigger;
	public GameObject silencer;
	public GameObject unloadParent;
	public GameObject gunBack;
	public GameObject barrel;
	public GameObject barrelOS;
	public GameObject latch;
	public GameObject latchOS;
	/// <summary>
	/// Collider enabled while the barrel is open and cartridges remain to be loaded. Reload
	/// disables it when the barrel closes or when ammo is already 6.
	/// </summary>
	public GameObject reloadColl;
	
	public GameObject newMuzzleFlash;
	/// <summary>
	/// Its starting position is cached in Start as reloadColliderPosition so Zoom can raise it for
	/// the zoomed-in view and later put it back.
	/// </summary>
	public GameObject reloadControlCollider;
	
	//variables that can cause uber-colliding if reset too quickly
	public bool reloading;
	/// <summary>
	/// Allows one barrel open or close per touch, so a finger hovering near the threshold does not
	/// toggle the barrel repeatedly. SlideTouch clears it when it acts, and every mouse-up sets it
	/// back to true.
	/// </summary>
	public bool ableToOpen=true;
	
	//GUI stuff
	public GameObject clipFull;
	public GameObject clipEmpty;
	/// <summary>
	/// Sprite frames of the chamber as seen from the normal side. PrepFireGun and SpinChamber step
	/// through them, and ToggleOtherSide swaps them for chamberFramesOS.
	/// </summary>
	public GameObject[] chamberFrames;
	public GameObject[] chamberFramesOS;
	public Camera mainCamera;
	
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
	public GameObject GUIControlBullet1;
	public GameObject GUIControlBullet2;
	public GameObject GUIControlBullet3;
	public GameObject GUIControlBullet4;
	public GameObject GUIControlBullet5;
	public GameObject GUIControlBullet6;
	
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
	public GUITexture TutorialArrow;
	public GUITexture TutorialHammer;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialChamber;
	public Texture2D slideHammer;
	public Texture2D slideHammerReverse;
	/// <summary>
	/// Current tutorial stage, 1 to 5. TutorialStep stores it even while the tutorial is off, so
	/// turning the tutorial on shows the stage that matches the gun's state.
	/// </summary>
	public int tutorialStep=1;
	public bool isTutorialOn=false;
	
	public bool arrowAnimating=false;
	/// <summary>
	/// Target x for the tutorial arrow, in the same units as the GUI transform. TutorialStep(4)
	/// sets it to 0.6879 and AnimateArrow eases the arrow toward it.
	/// </summary>
	public float arrowDestination=0;
	public bool firstBulletFired=false;
	/// <summary>
	/// Set by FireGun when a shot moves the tutorial from stage 1 to stage 2. The next
	/// TutorialStep(2) then skips fading in the trigger hint once and clears the flag.
	/// </summary>
	public bool skipOne=false;
	
	public GUITexture  silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	//---
	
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
	/// <summary>
	/// Integer screen coordinates of the last press, release and held position. The float mouse
	/// position is truncated when stored.
	/// </summary>
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	
	private float touch1;
	private float touch2;
	private float touch3;
	
	//Audio stuff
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
	public AudioClip spinChamberSound;
	public AudioClip openChamberSound;
	public AudioClip closeChamberSound;
	//---
	
	public bool isSettingsMenu=false;
	public bool isAccessoriesMenu=false;
	public bool isSwiping=false;
	public bool isFiring=false;
	public bool isBusy=false;
	public bool userSliding=false;
	public bool triggerSliding=false;
	public bool halfSpun=false;
	public bool barrelTouched=false;
	/// <summary>
	/// Local y of the barrel at startup, captured by cacheReturnPosition.
	/// </summary>
	public float barrelReturnPosition;
	public float barrelCalc;
	/// <summary>
	/// World y of the first BarrelControl hit in the current touch. barrelCalc is the finger's
	/// vertical travel from this point, and SlideTouch compares it with the open and close
	/// thresholds.
	/// </summary>
	public float barrelOffset;
	public bool chamberOut=false;
	public bool barrelOpen=false;
	/// <summary>
	/// One flag per loose cartridge. It is true while that cartridge is out and waiting to be
	/// dragged into the chamber. SlideTouch clears it once the cartridge passes the load threshold,
	/// and Reload (opening) and UnloadShells set it again.
	/// </summary>
	public bool load1Ready=false;
	public bool load2Ready=false;
	public bool load3Ready=false;
	public bool load4Ready=false;
	public bool load5Ready=false;
	public bool load6Ready=false;
	/// <summary>
	/// Whether the chamber under the hammer holds a live round. PrepFireGun sets it from the
	/// position flag of the new chamber, and FireGun fires only when it is true.
	/// </summary>
	public bool chambered=true;
	public bool unlimitedAmmo=false;
	public bool regularThumbstick=false;
	public bool triggerPulledBack=false;
	public bool silenced=false;
	public bool slideHold=false;
	/// <summary>
	/// Set by a hammer drag in SlideTouch. PrepFireGun rotates the chamber only when this is set,
	/// and FireGun clears it on every shot or dry fire.
	/// </summary>
	public bool isCocked=false;
	public bool unloadingShells=false;
	public bool viewNormal=true;
	public bool slidingBullets=false;
	public bool slidingTrigger=false;
	public bool movingToOtherSide=false;
	public bool zooming=false;
	public bool zoomedIn=false;
	public bool zoomedOut=false;
	public bool isSlowMo=false;
	public bool slideOffsetCalc=false;
	public bool triggerOffsetCalc=false;
	public bool hammerSoundHasTriggered=false;
	/// <summary>
	/// When true, the reload button calls Bump instead of Reload and clears this flag.
	/// </summary>
	public bool needsBump=false;
	public bool topLock=false;
	public bool spinPositionTouched=false;
	public bool chamberSpinning=false;
	/// <summary>
	/// One flag per chamber, true meaning that chamber holds a live round. FireGun clears the flag
	/// at chamberPosition, AnimateShell sets one back when a cartridge is loaded, and LimitAmmo,
	/// UpdateClip and Start refill all six.
	/// </summary>
	public bool position1=false;
	public bool position2=false;
	public bool position3=false;
	public bool position4=false;
	public bool position5=false;
	public bool position6=false;
	
	public float viewDifferentOffset=0;//difference in position between normal scene and apple scene
	public float viewHeightJumpOffset=0;
	/// <summary>
	/// Live rounds, normally 0 to 6. Bump and UpdateClip in unlimited mode set it to 7, which
	/// matches no case in Reload, UpdateClip or the indicator switches, so the display keeps its
	/// last texture.
	/// </summary>
	public int ammo=6;
	/// <summary>
	/// Number of cases currently in the cylinder, and how many of them are spent. UnloadShells uses
	/// both to decide which ejected cases to show and which sounds to play, then resets them.
	/// </summary>
	public int shellsInChamber=6;
	public int spentShellsInChamber=0;
	public int zoomDirection;
	public int zoomPivot;
	public int ejectShellReference=1;
	public int ejectBulletReference=1;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	/// <summary>
	/// Trigger's local x at startup. Every mouse-up restores the trigger to it, whatever the drag
	/// did.
	/// </summary>
	public float localTriggerReturnPosition;//this is a return position for a local measurement of trigger travel during user slide
	/// <summary>
	/// Trigger's world x at startup. It is the base for triggerCalc during a zoomed-in trigger
	/// drag.
	/// </summary>
	public float triggerReturnPosition;
	/// <summary>
	/// 1 normally and 0.25 in slow motion, always set together with Time.timeScale. WaitForSeconds
	/// counts scaled time, so waiting 0.016*0.25 scaled seconds at timeScale 0.25 still lasts 0.016
	/// real seconds. Multiplying frame waits by it keeps sprite animations at real-time speed, and
	/// dividing Lerp rates by it does the same for scaled deltaTime.
	/// </summary>
	public float slowMoFactor=1;
	public float inputAcceleration=0;
	/// <summary>
	/// Low-pass averages of the three accelerometer axes, updated in FixedUpdate and used to spot
	/// sudden jolts.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time.time of the last accepted shake. FixedUpdate ignores further shakes for 0.5 s after it.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Delay between frames in ShellSpin and BulletSpin. SlowMo sets it to 0.008 when entering slow
	/// motion and to 0.02 when leaving.
	/// </summary>
	public float animationFrameTime=0.016f;
	/// <summary>
	/// Chamber currently under the hammer, 1 to 6. Starting at 6 means the first cocked PrepFireGun
	/// advances it to 1.
	/// </summary>
	public int chamberPosition=6;
	public Vector2 originalSlideTouch;
	/// <summary>
	/// Hit point of the previous frame on SlideControl. It is not cleared on mouse-up, so the first
	/// frame of a new hammer drag is compared with where the last one ended.
	/// </summary>
	public Vector3 lastSlideTouch;
	
	/// <summary>
	/// World y of the first SpinControl hit in a touch. A drag below it starts SpinChamber.
	/// </summary>
	public float spinTouch;
	
	public Vector3 originalCameraPosition;
	public SWModel3CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	//The speed (degrees per second) at which the rifle will turn.
	public float speed = 5f;

	//The calculated change in rifle orientation in although it may not move straight
	public Vector3 swipeVector = Vector3.zero;

	//The speed lost per second
	public float deceleration = 0.8f;
	//dealing with bullet animation
	public float reloadOffset;
	public bool reloadOffsetCalc=false;
	public float reloadCalc;
	/// <summary>
	/// Starting world position of load1. load2 to load6 sit in a row at whole multiples of
	/// distanceBetweenBullets subtracted along x.
	/// </summary>
	public Vector3 reloadReturnPosition;
	public float reloadReturnPositionY;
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
	/// <summary>
	/// x gap between load1 and load2 measured in Start. For example load1.x 0.05 and load2.x 0.03
	/// give 0.02, so load3 is placed at 0.05-2*0.02 = 0.01.
	/// </summary>
	public float distanceBetweenBullets;
	/// <summary>
	/// How many leading cartridges (load1 up to loadN) follow the current drag. It is picked on the
	/// drag's first frame from the GUIControlBullet control under fingerPos: Bullet1 gives 6 and
	/// Bullet6 gives 1.
	/// </summary>
	public int bulletsToMove;
	/// <summary>
	/// Starting position of the reload collider, saved so Zoom can restore it when zooming out.
	/// </summary>
	public Vector3 reloadColliderPosition;
	//---
	
	public SWModel3RifleConstructor (){
		tutorialStep=1;
		chambered=true;
		viewNormal=true;
		animationFrameTime=0.016f;
		chamberPosition=6;
		ejectShellReference=1;
		ejectBulletReference=1;
		ammo=6;
		shellsInChamber=6;
		speed = 5f;
		swipeVector = Vector3.zero;
		deceleration = 0.8f;
	}
	
	/// <summary>
	/// Finds the GUI objects by their hierarchy paths and loads the button textures from Resources.
	/// GameObject.Find returns null for a path that does not exist, and Start and the Check*
	/// methods dereference these objects, so renaming any scene object breaks the lookup. Because
	/// this runs in Awake, every reference is set before any Start.
	/// </summary>
	public virtual void Awake (){
		otherSideGUI=GameObject.Find("GUITextures/GUITexture-OtherSide");
		topMenuGUI=GameObject.Find("GUITextures/GUITexture-SettingsOptions");
		GUISettingsButton=GameObject.Find("GUITextures/GUITexture-SettingsButton");
		GUIFireButton=GameObject.Find("GUITextures/GUITexture-FireButton");
		GUIZoomButton=GameObject.Find("GUITextures/GUITexture-ZoomButton");
		GUITutorialButton=GameObject.Find("GUITextures/GUITexture-TutorialButton");
		
		settingsMenuGUI=GameObject.Find("GUITextures/GUITexture-SettingsPanel");
		accessoriesMenuGUI=GameObject.Find("GUITextures/GUITexture-Accessories");
		
		slowMoGUI=GameObject.Find("GUITextures/GUITexture-Motion");
		unlimitedAmmoGUI=GameObject.Find("GUITextures/GUITexture-Ammo");
		thumbstickControlGUI=GameObject.Find("GUITextures/GUITexture-Thumbstick");
		
		GUIControlCloseMenu=GameObject.Find("GUIControl/GUIControl-CloseMenu");
		GUIControlReload=GameObject.Find("GUIControl/GUIControl-Reload");
		GUIControlSelectGun=GameObject.Find("GUIControl/GUIControl-SelectGun");
		GUIControlBullet1=GameObject.Find("GUIControl/GUIControl-Bullet1");
		GUIControlBullet2=GameObject.Find("GUIControl/GUIControl-Bullet2");
		GUIControlBullet3=GameObject.Find("GUIControl/GUIControl-Bullet3");
		GUIControlBullet4=GameObject.Find("GUIControl/GUIControl-Bullet4");
		GUIControlBullet5=GameObject.Find("GUIControl/GUIControl-Bullet5");	
		GUIControlBullet6=GameObject.Find("GUIControl/GUIControl-Bullet6");	
		
		settingsButtonActiveGUI=(Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive");
		settingsButtonInactiveGUI=(Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsInactive");
		
		fireButtonActiveGUI=(Texture2D)Resources.Load("SimulatorGUI/Menu-FireActive");
		fireButtonInactiveGUI=(Texture2D)Resources.Load("SimulatorGUI/Menu-FireInactive");
		
		zoomButtonActiveGUI=(Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomActive");
		zoomButtonInactiveGUI=(Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomInactive");
		
		tutorialButtonActiveGUI=(Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialActive");
		tutorialButtonInactiveGUI=(Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialInactive");
		
		slowMo2DTexture=(Texture2D)Resources.Load("SimulatorGUI/Menu-MotionSlow");
		fastMo2DTexture=(Texture2D)Resources.Load("SimulatorGUI/Menu-MotionNormal");
		
		unlimitedAmmoTexture=(Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
		limitedAmmoTexture=(Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoLimited");
		
		regularControlTexture=(Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
		invertedControlTexture=(Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
	}
	
	/// <summary>
	/// On pause, ends the analytics session after setting a continue window of 120000 ms, so a
	/// resume within two minutes can count as the same session. On resume, starts a session.
	/// </summary>
	public virtual void OnApplicationPause (bool paused){
		if(paused==true){
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}
		else{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	/// <summary>
	/// Needs Awake to have filled the GUI references and the inspector to supply mainCamera,
	/// gunBody, load1, load2, newMuzzleFlash, reloadControlCollider and cameraControlScript. It
	/// caches the trigger and barrel rest positions and the cartridge row layout, which SlideTouch,
	/// Reload and UnloadShells rely on.
	/// </summary>
	public virtual void Start (){
		Screen.orientation=ScreenOrientation.Landscape;
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install both checks fail
		// and the flag is false.
		if(PlayerPrefs.GetInt("testbaseweaponpack")==1 || PlayerPrefs.GetInt("paidVersion")==1){
			hasBaseWeaponPack=true;
		}
		else{
			hasBaseWeaponPack=false;
		}
		
		originalCameraPosition=mainCamera.transform.position;
		slowMoGUI.guiTexture.texture=fastMo2DTexture;
		ammo=6;//begin game with 6 bullets
		unlimitedAmmo=false;
		userSliding=false;
		triggerSliding=false;
		triggerPulledBack=false;
		gunBody.animation.wrapMode=WrapMode.ClampForever;
		cacheReturnPosition();
		cameraTransform=mainCamera.transform;
		isSettingsMenu=false;
		settingsMenuGUI.guiTexture.enabled=false;
		slowMoGUI.guiTexture.enabled=false;
		unlimitedAmmoGUI.guiTexture.enabled=false;
		thumbstickControlGUI.guiTexture.enabled=false;
		
		// GetFloat returns 0 for a missing key, so only a stored -1 selects inverted control. Any
		// other value, including none, gives regular control.
		float thumbstickDirectionCheck=PlayerPrefs.GetFloat("thumbstickDirection");
		if(thumbstickDirectionCheck==-1){//inverted
			cameraControlScript.thumbstickDirection=-1f;
			thumbstickControlGUI.guiTexture.texture=invertedControlTexture;
			regularThumbstick=false;
		}
		else{
			cameraControlScript.thumbstickDirection=1f;
			thumbstickControlGUI.guiTexture.texture=regularControlTexture;
			regularThumbstick=true;
		}
		
		
		animationFrameTime=0.016f;
		slowMoFactor=1;
		chambered=true;
		
		// Parents the muzzle flash to the gun body so it follows the body's animations.
		newMuzzleFlash.transform.parent=gunBody.transform;
	
		reloadReturnPosition=load1.transform.position; 
		distanceBetweenBullets=load1.transform.position.x-load2.transform.position.x;
		
		// All six chambers start live, which matches ammo = 6.
		position1=true;
		position2=true;
		position3=true;
		position4=true;
		position5=true;
		position6=true;
		
		// Time.timeScale is global and survives scene loads, so it is reset here together with
		// slowMoFactor.
		Time.timeScale=1;
		slowMoFactor=1;
		
		reloadColliderPosition=reloadControlCollider.transform.position;
	}
	
	public virtual void AnimationTest (){
		
	}
	
	/// <summary>
	/// Plays a 32-frame horizontal sprite strip by shifting the texture 1/32 (0.03125) per step, so
	/// the last offset is 0.96875, with 0.016*slowMoFactor between frames. It then commits the
	/// load. ammo and shellsInChamber are set to shellRef rather than incremented, because
	/// cartridges enter in row order. For example, with ammo 2 only load3 to load6 are out, and
	/// loading load3 sets ammo to 3.
	/// </summary>
	public virtual IEnumerator AnimateShell (GameObject shell,int shellRef){
		yield return new WaitForSeconds(0);
		
		for(float i=0;i<32;i+=1){
				shell.renderer.material.SetTextureOffset("_MainTex",new Vector2(i*0.03125F,0));
				yield return new WaitForSeconds(	0.016f*slowMoFactor);
		}
		
	// For cartridge n, the nested checks walk positions 1 to n-1 and mark the first false one
	// live. If all of them are live, position n is marked. For example, shellRef 4 with position1
	// true and position2 false sets position2 and leaves position4 unchanged.
	if(shellRef==1){
			clipIndicator.guiTexture.texture=ammo1;
			// Hides the dragged cartridge now that it counts as loaded. The clip texture shows the
			// new count.
			load1.active=false;
			ammo=1;
			shellsInChamber=1;
			position1=true;
		}
	else if(shellRef==2){
			clipIndicator.guiTexture.texture=ammo2;
			load2.active=false;
			ammo=2;
			shellsInChamber=2;
		
			if(position1==true){
					position2=true;
			}
			else{
					position1=true;
			}
		}
	else if(shellRef==3){
			clipIndicator.guiTexture.texture=ammo3;
			load3.active=false;
			ammo=3;
			shellsInChamber=3;
			
			if(position1==true){
				if(position2==true){
					position3=true;
				}
				else{
					position2=true;
				}
			}
			else{
				position1=true;
			}
		
		}
		else if(shellRef==4){
			clipIndicator.guiTexture.texture=ammo4;
			load4.active=false;
			ammo=4;
			shellsInChamber=4;
			
			if(position1==true){
				if(position2==true){
					if(position3==true){
							position4=true;
					}
					else{
							position3=true;
					}
				}
				else{
					position2=true;
				}
			}
			else{
				position1=true;
			}
		}
		else if(shellRef==5){
			clipIndicator.guiTexture.texture=ammo5;
			load5.active=false;
			ammo=5;
			shellsInChamber=5;
			
			if(position1==true){
				if(position2==true){
					if(position3==true){
						if(position4==true){
								position5=true;
						}
						else{
								position4=true;
						}
					}
					else{
						position3=true;
					}
				}
				else{
					position2=true;
				}
			}
			else{
				position1=true;
			}
		}
		else if(shellRef==6){
			clipIndicator.guiTexture.texture=ammo6;
			load6.active=false;
			ammo=6;
			shellsInChamber=6;
			
			if(position1==true){
				if(position2==true){
					if(position3==true){
						if(position4==true){
							if(position5==true){
									position6=true;
							}
							else{
									position5=true;
							}
						}
						else{
								position4=true;
						}
					}
					else{
						position3=true;
					}
				}
				else{
					position2=true;
				}
			}
			else{
				position1=true;
			}
		}
	}
	
	/// <summary>
	/// Must run before any trigger drag. The local x is used to restore the trigger on mouse-up,
	/// and the world x is the base of triggerCalc in SlideTouch.
	/// </summary>
	public virtual void cacheReturnPosition (){
			barrelReturnPosition=barrel.transform.localPosition.y;
			localTriggerReturnPosition=trigger.transform.localPosition.x;
			triggerReturnPosition=trigger.transform.position.x;
	}
	
	/// <summary>
	/// Detects a shake. Each axis keeps an exponential average weighted 0.1 toward the new sample,
	/// and the distance of the raw reading from that average measures a sudden jolt. The averages
	/// are updated before the difference is taken, so the new sample already makes up 10% of the
	/// average.
	/// </summary>
	public virtual void FixedUpdate (){
		myAccelerometer1=Input.acceleration.x*0.1f+myAccelerometer1*0.9f;
		myAccelerometer2=Input.acceleration.y*0.1f+myAccelerometer2*0.9f;
		myAccelerometer3=Input.acceleration.z*0.1f+myAccelerometer3*0.9f;

		float dX=Input.acceleration.x-myAccelerometer1;
		float dY=Input.acceleration.y-myAccelerometer2;
		float dZ=Input.acceleration.z-myAccelerometer3;
		// Example: resting at y = -1 with the average also at -1, a reading of 1.5 moves the
		// average to -0.75. dY is then 2.25, which passes the 2.2 threshold.
		float magnitude=Mathf.Sqrt(dX*dX+dY*dY+dZ*dZ);
		if(magnitude>=2.2f && Time.time>lastTime+0.5f){
					
			// While the barrel is open, a shake closes it through Reload. Otherwise it fires only
			// when nothing is busy. lastTime is updated even when neither branch acts, so the 0.5
			// s lockout still applies.
			if(chamberOut==true){
					StartCoroutine(Reload());
			}
			else if(isFiring==false && isBusy==false){
					FireFromButton();
			}
			lastTime=Time.time;
		}
	}
	
	public virtual void Update (){
		// Escape and the gun-selection control both store the target scene under the PlayerPrefs
		// key "LoadLevel" and load the "Loading" scene. timeScale is reset first because slow
		// motion may still be on.
		if(Input.GetKeyUp(KeyCode.Escape)){
			if(firstTouch==true){
				Time.timeScale=1;
				PlayerPrefs.SetString("LoadLevel","GunSelection3");
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			}
		}
		
		if(Input.GetKeyUp(KeyCode.Menu)){
			if(firstTouch==true){
				audio.PlayOneShot(menuSound1);
				StartCoroutine(ToggleSettings());//toggle setting menu
			}
		}
		
		// When not zoomed in, the camera eases toward its start position plus the side-switch
		// offsets set by ToggleOtherSide. deltaTime is scaled by timeScale, so dividing by
		// slowMoFactor keeps the easing at the same real-time speed in slow motion.
		if(zoomedIn==false){
			if(mainCamera.transform.position!=originalCameraPosition+new Vector3(0,0,viewDifferentOffset)){
					cameraTransform.position=Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(0,viewHeightJumpOffset,viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
			}
		}
		else{//fixes blurry rifle while zooming
			// When zoomed in, only z is eased, so the x and y framing set by Zoom is kept.
			if(mainCamera.transform.position.z!=originalCameraPosition.z+viewDifferentOffset){
				float cameraXPosition=Mathf.Lerp(cameraTransform.position.z,originalCameraPosition.z+viewDifferentOffset,Time.deltaTime*25/slowMoFactor);
				Vector3 cameraTransformTemp=cameraTransform.position;
				cameraTransformTemp.z=cameraXPosition;
				cameraTransform.position=cameraTransformTemp;
			}
		}

		// One press can match several hit tests, since each Check* runs in turn. CheckColliders is
		// last and only fires from a tap on the trigger collider. Inside the settings menu only
		// the menu controls are tested, and the accessories panel uses a smaller set.
		if(Input.GetMouseButtonDown(0) && firstTouch==true){//mouse down!
					downX=(int)Input.mousePosition.x;
					downY=(int)Input.mousePosition.y;
					fingerPos=Input.mousePosition;
			if(isSettingsMenu==false){
					CheckTutorial();
					CheckOtherSide();
					CheckZoom();//if Zoom button hit
					CheckSettings();//if Settings button hit
					CheckFireButton();//if Fire button hit
					CheckReloadButton();
					CheckColliders();//if no game-placed GUI element is hit then shoot.
			}
			else{
				if(isAccessoriesMenu==true){
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				}
				else{
					CheckSlowMo();
					CheckLimitedAmmo();
					CheckThumbstick();
					CheckCloseSettings();
					CheckSettings();
					CheckBackToGunSelection();
				}
			}
		}		

		// The very first release only sets firstTouch. Later releases restore the fire button
		// texture, allow another barrel action and turn camera navigation back on for the next
		// touch.
		if(Input.GetMouseButtonUp(0)){//mouse up!
			
			if(firstTouch==true){
					upX=(int)Input.mousePosition.x;
					upY=(int)Input.mousePosition.y;
					GUIFireButton.guiTexture.texture=fireButtonInactiveGUI;
					barrelTouched=false;
					ableToOpen=true;
					cameraControlScript.SetNavigate(true);
			
				if(isSettingsMenu==false){	
					// The release sound's volume comes from slideCalc. -slideCalc is clamped to 0
					// to 0.08 and scaled to 0 to 1, so a slideCalc of -0.04 plays at 0.5.
					if(userSliding==true){
								float calc=-slideCalc;
								calc=Mathf.Clamp(calc,0,0.08f);
								calc=calc/0.08f;
								userSliding=false;
								audio.PlayOneShot(letGo,calc);
									topLock=false;
									topLockOffset=0;
								// The chamber state is only set when this drag actually cocked
								// the hammer. With no rounds left, the gun is marked unchambered
								// instead.
								if(hammerSoundHasTriggered==true){
									if(ammo==0){
										chambered=false;
									}
									if(ammo>0){
										chambered=true;
									}
								}
								hammerSoundHasTriggered=false;
								slideOffsetCalc=false;
								originalSlideTouch=Vector2.zero;

					}
							// A trigger drag ends with the trigger snapped to a fixed local x and
							// the flags cleared, so the next zoomed-in drag measures from a new
							// offset and can fire again.
							if(slidingTrigger==true){
								triggerOffsetCalc=false;
								triggerPulledBack=false;
								trigger.transform.localPosition=new Vector3(-0.9775366f,trigger.transform.localPosition.y,trigger.transform.localPosition.z);
								slidingTrigger=false;
							}
					
								gunBody.animation.wrapMode=WrapMode.ClampForever;
								reloadOffsetCalc=false;//this always resets so anybody can move bullets.
								StartCoroutine(ReloadHold());//this keeps ammo from unloading during a reload move
								spinPositionTouched=false;//reset this so barrel can spin again.
						// Cartridges still marked Ready, dragged but not loaded, go back to their
						// place in the row. Loaded ones are no longer Ready and are left to their
						// load animation.
						if(load1Ready==true){
								load1.transform.position=reloadReturnPosition;
						}
						if(load2Ready==true){
							load2.transform.position=reloadReturnPosition-new Vector3(distanceBetweenBullets,0,0);
						}
						if(load3Ready==true){
							load3.transform.position=reloadReturnPosition-new Vector3(2*distanceBetweenBullets,0,0);
						}
						if(load4Ready==true){
							load4.transform.position=reloadReturnPosition-new Vector3(3*distanceBetweenBullets,0,0);
						}
						if(load5Ready==true){
							load5.transform.position=reloadReturnPosition-new Vector3(4*distanceBetweenBullets,0,0);
						}
						if(load6Ready==true){
							load6.transform.position=reloadReturnPosition-new Vector3(5*distanceBetweenBullets,0,0);
						}
				}
				//reset trigger position at end of ANY mouse up
				trigger.transform.localPosition=new Vector3(localTriggerReturnPosition,trigger.transform.localPosition.y,trigger.transform.localPosition.z);
			}
			else{
				firstTouch=true;
			}
		}

		// Every frame the button is held outside the settings menu, SlideTouch raycasts the
		// current pointer to drive the barrel, spin, hammer, trigger and cartridge drags.
		if(Input.GetMouseButton(0) && firstTouch==true){//continuous mouse Input!
					mouseX=(int)Input.mousePosition.x;
					mouseY=(int)Input.mousePosition.y;
			
			if(isSettingsMenu==false){
					SlideTouch();
			}
		}				
	}
	
	public virtual void CheckBackToGunSelection (){
			// Same exit path as the Escape key in Update.
			if(((GUIElement)GUIControlSelectGun.guiTexture).HitTest(fingerPos)){
				Time.timeScale=1;
				PlayerPrefs.SetString("LoadLevel","GunSelection3");
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			}
	}
	
	public virtual void CheckZoom (){
			// The zooming flag blocks a second zoom while one is still animating. Navigation stays
			// off until the next mouse-up.
			if(((GUIElement)GUIZoomButton.guiTexture).HitTest(fingerPos) && zooming==false){
					StartCoroutine(Zoom());
					cameraControlScript.SetNavigate(false);
			}
	}
	
	/// <summary>
	/// Moves between three views. From zoomedOut it returns to the middle view (FOV 18.25). From
	/// zoomedIn it goes to the wide view (27.75) when silenced or to the middle view otherwise.
	/// From neither it zooms in (9.175). Each loop lowers or raises the FOV by 1 per step, and the
	/// last assignment sets the exact value.
	/// </summary>
	public virtual IEnumerator Zoom (){
		if(zoomedOut==true){
			zooming=true;
			zoomedOut=false;
			cameraControlScript.zoomedOut=false;
			GUIZoomButton.guiTexture.texture=zoomButtonInactiveGUI;
			if(silenced==true){
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			// i runs 27.75, 26.75 and so on down to 19.75, 9 steps, before the final 18.25 is set.
			for(float i=27.75F; i>19; i-=1){
					mainCamera.fieldOfView=i;
					cameraTransform.position=Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(1,0,0),Time.deltaTime*25/slowMoFactor);
					yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			mainCamera.fieldOfView=18.25f;
			zooming=false;
		}
		else if(zoomedIn==true){
			if(silenced==true){
					zooming=true;
					zoomedIn=false;
					zoomedOut=true;
					GUIZoomButton.guiTexture.texture=zoomButtonInactiveGUI;
					cameraControlScript.zoomedIn=false;
					cameraControlScript.zoomedOut=true;
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
					// Integer steps from 9 up to 26 for 18 frames, then the wide 27.75.
					for(int i=9; i<27; i+=1){
							mainCamera.fieldOfView=i;
							cameraTransform.position=Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(0.23f,0,0),Time.deltaTime*25/slowMoFactor);
							yield return new WaitForSeconds(0.016f*slowMoFactor);
					}
					mainCamera.fieldOfView=27.75f;
					reloadControlCollider.transform.position=reloadColliderPosition;
					zooming=false;
			}
			else{
					zooming=true;
					zoomedIn=false;
					cameraControlScript.zoomedIn=false;
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
					GUIZoomButton.guiTexture.texture=zoomButtonInactiveGUI;
					for(int i=9; i<18; i+=1){
							mainCamera.fieldOfView=i;
							yield return new WaitForSeconds(0.016f*slowMoFactor);
					}
					mainCamera.fieldOfView=18.25f;
					reloadControlCollider.transform.position=reloadColliderPosition;
					zooming=false;
			}
		}
		else{
				if(isTutorialOn==true){
					ToggleTutorialObjects();
				}
				zooming=true;
				zoomedIn=true;
				cameraControlScript.zoomedIn=true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
				GUIZoomButton.guiTexture.texture=zoomButtonActiveGUI;
			// i runs 18.2 down to 10.2, 9 steps, then 9.175 is set.
			for(float i=18.2f; i>10; i-=1){
					mainCamera.fieldOfView=i;
					cameraTransform.position=Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(-0.22f,0.0263364f,viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
					yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			mainCamera.fieldOfView=9.175f;
			// Raises the reload collider by 0.09 to match the zoomed-in framing. Both zoom-out
			// branches put it back at reloadColliderPosition.
			reloadControlCollider.transform.position=reloadColliderPosition+new Vector3(0,0.09f,0);
			zooming=false;
		}
	}
	
	
	/// <summary>
	/// Goes straight from the middle view to the wide view and sets the same flags as the silenced
	/// zoom-out in Zoom. Unlike Zoom, its Lerp rate is not divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator SilencerZoom (){
		zooming=true;
		zoomedIn=false;
		zoomedOut=true;
		cameraControlScript.zoomedIn=false;
		cameraControlScript.zoomedOut=true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		for(float i=18.25f; i<27; i+=1){
				mainCamera.fieldOfView=i;
				cameraTransform.position=Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(0.23f,0,0),Time.deltaTime*25);
				yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		mainCamera.fieldOfView=27.75f;
		zooming=false;
	}
	
	public virtual void CheckSlowMo (){
			if(((GUIElement)slowMoGUI.guiTexture).HitTest(fingerPos)){
					SlowMo();
					cameraControlScript.SetNavigate(false);
			}
	}
	/// <summary>
	/// Toggles slow motion by setting Time.timeScale and slowMoFactor to the same value, 0.25 or 1,
	/// because the waits and Lerps elsewhere assume they match. It also sets audio pitch, the
	/// camera controller's speed, the touch pad's factor and animationFrameTime together.
	/// </summary>
	public virtual void SlowMo (){
		if(isSlowMo==true){
			audio.PlayOneShot(menuSound1);
			isSlowMo=false;
			newMuzzleAnimationScript.isSlowMo=false;
			cameraControlScript.moveTouchPad.slowMoFactor=1;
			slowMoGUI.guiTexture.texture=fastMo2DTexture;
			audio.pitch=1;
			Time.timeScale=1;
			slowMoFactor=1;
			cameraControlScript.speed=1;
			animationFrameTime=0.02f;
		}
		else{
			audio.PlayOneShot(menuSound2);
			isSlowMo=true;
			newMuzzleAnimationScript.isSlowMo=true;
			cameraControlScript.moveTouchPad.slowMoFactor=0.25f;
			slowMoGUI.guiTexture.texture=slowMo2DTexture;
			Time.timeScale=0.25f;
			slowMoFactor=0.25f;
			audio.pitch=0.75f;
			cameraControlScript.speed=2;
			animationFrameTime=0.008f;
		}
	}
	
	public virtual void CheckLimitedAmmo (){
			if(((GUIElement)unlimitedAmmoGUI.guiTexture).HitTest(fingerPos)){
					LimitAmmo();
					cameraControlScript.SetNavigate(false);
			}
	}
	
	/// <summary>
	/// Turning unlimited ammo on refills to 6 with all chambers live and updates the indicator.
	/// Turning it off keeps the current count.
	/// </summary>
	public virtual void LimitAmmo (){
		if(unlimitedAmmo==true){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo=false;
			unlimitedAmmoGUI.guiTexture.texture=limitedAmmoTexture;
		}
		else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo=true;
			unlimitedAmmoGUI.guiTexture.texture=unlimitedAmmoTexture;
			
			ammo=6;
			position1=true;
			position2=true;
			position3=true;
			position4=true;
			position5=true;
			position6=true;
			UpdateClip();
		}
	}
	
	public virtual void CheckThumbstick (){
			if(((GUIElement)thumbstickControlGUI.guiTexture).HitTest(fingerPos)){
					SetThumbstick();
					cameraControlScript.SetNavigate(false);
			}
	}
	
	/// <summary>
	/// Saves -1 or 1 under "thumbstickDirection", the value Start reads back next time.
	/// </summary>
	public virtual void SetThumbstick (){
		if(regularThumbstick==true){
			audio.PlayOneShot(menuSound1);
			regularThumbstick=false;
			PlayerPrefs.SetFloat("thumbstickDirection",-1);
			cameraControlScript.thumbstickDirection=-1f;
			thumbstickControlGUI.guiTexture.texture=invertedControlTexture;
		}
		else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick=true;
			PlayerPrefs.SetFloat("thumbstickDirection",1);
			cameraControlScript.thumbstickDirection=1f;
			thumbstickControlGUI.guiTexture.texture=regularControlTexture;
		}
	}
	
	public virtual void CheckAccessories (){
		
	}
	
	/// <summary>
	/// Hides the settings controls and shows the accessories panel and the silencer indicator.
	/// isAccessoriesMenu makes Update route presses to the accessories subset of checks.
	/// </summary>
	public virtual void ChooseAccessories (){
		isAccessoriesMenu=true;
		audio.PlayOneShot(menuSound2);

		settingsMenuGUI.guiTexture.enabled=false;
		slowMoGUI.guiTexture.enabled=false;
		unlimitedAmmoGUI.guiTexture.enabled=false;
		thumbstickControlGUI.guiTexture.enabled=false;
		accessoriesMenuGUI.guiTexture.enabled=true;
		silencerAttachedGUI.guiTexture.enabled=true;
		
	}
	
	/// <summary>
	/// Eases the camera toward its starting position over 31 steps, each moving a deltaTime*25
	/// share of the remaining distance.
	/// </summary>
	public virtual IEnumerator ReturnCamera (){
		for(int i=1; i<32; i++){
				cameraTransform.position=Vector3.Lerp(cameraTransform.position,originalCameraPosition,Time.deltaTime*25);
				yield return new WaitForSeconds(0.016f*slowMoFactor);
		} 
	}
	
	public virtual void CheckOtherSide (){
			// movingToOtherSide prevents a second switch until the current one, including its
			// final 0.2 s wait, has finished.
			if(((GUIElement)otherSideGUI.guiTexture).HitTest(fingerPos) && movingToOtherSide==false){
					StartCoroutine(ToggleOtherSide());
			}
	}
	
	/// <summary>
	/// Switches the viewing side in two stages. It first sets offsets 1.62 and 0.175, which Update
	/// uses to slide the camera aside, and waits 0.25*slowMoFactor. It then swaps the regular and
	/// other-side renderers, rotates the camera to y 180 or 0, and sets the final offset. On the
	/// other side that offset is 1.622+1.659828 = 3.281828.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide (){
		movingToOtherSide=true;
		if(viewNormal==true){
			viewNormal=false;
			viewDifferentOffset=1.62f;
			viewHeightJumpOffset=0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);//return camera back to center in time for shift to other side
			gunBody.renderer.enabled=false;//turn off all model regular side renderers and turn on otherside renders
			gunBack.renderer.enabled=true;
			barrel.renderer.enabled=false;
			barrelOS.renderer.enabled=true;
			
			foreach(GameObject chamberFrame in chamberFrames){
				chamberFrame.renderer.enabled=false;
			}
			foreach(GameObject chamberFrameOS in chamberFramesOS){
				chamberFrameOS.renderer.enabled=true;
			}
			if(isTutorialOn==true){
				TutorialStep(tutorialStep);
			}
			
			// Moves the ejected-shell parent 0.7 along z so unloaded cases appear on the side now
			// in view.
			unloadParent.transform.localPosition=new Vector3(0,0,0.7F);
			int eulerDirection=180;
			Vector3 cameraEulerAngles=mainCamera.transform.localEulerAngles;
			cameraEulerAngles.y=eulerDirection;
			mainCamera.transform.localEulerAngles=cameraEulerAngles;
			viewDifferentOffset=1.622f+1.659828f;
			viewHeightJumpOffset=0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide=false;
		}
		else{
			//change scene direction without animation
			viewNormal=true;
			viewDifferentOffset=1.62f;
			viewHeightJumpOffset=0.175f;
			yield return new WaitForSeconds(0.25f*slowMoFactor);//return camera back to center in time for shift to other side
			foreach(GameObject chamberFrame in chamberFrames){
				chamberFrame.renderer.enabled=true;
			}
			foreach(GameObject chamberFrameOS in chamberFramesOS){
				chamberFrameOS.renderer.enabled=false;
			}
			
			gunBack.renderer.enabled=false;
			gunBody.renderer.enabled=true;
			barrel.renderer.enabled=true;
			barrelOS.renderer.enabled=false;
			if(isTutorialOn==true){
				TutorialStep(tutorialStep);
			}
			
			unloadParent.transform.localPosition=new Vector3(0,0,0);
			int eulerDirection=0;
			Vector3 cameraEulerAngles=mainCamera.transform.localEulerAngles;
			cameraEulerAngles.y=eulerDirection;
			mainCamera.transform.localEulerAngles=cameraEulerAngles;
			viewDifferentOffset=0;
			viewHeightJumpOffset=0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide=false;			
		}
	}
	
	public virtual void CheckSettings (){
			// Only opens the menu, since it requires isSettingsMenu to be false. Inside the menu,
			// closing goes through CheckCloseSettings. isBusy keeps it from starting while another
			// toggle is running.
			if(((GUIElement)GUISettingsButton.guiTexture).HitTest(fingerPos) && isSettingsMenu==false && isBusy==false){
					StartCoroutine(ToggleSettings());
			}
	}
	
	/// <summary>
	/// isBusy stays true for one frame, which also stops the fire button and shake firing during
	/// that frame. Opening the menu turns the tutorial off and hides the side-switch control.
	/// </summary>
	public virtual IEnumerator ToggleSettings (){
		isBusy=true;
		if(isSettingsMenu==true){
				audio.PlayOneShot(menuSound1);
				isSettingsMenu=false;
				GUISettingsButton.guiTexture.texture=settingsButtonInactiveGUI;
				settingsMenuGUI.guiTexture.enabled=false;
				slowMoGUI.guiTexture.enabled=false;
				unlimitedAmmoGUI.guiTexture.enabled=false;
				thumbstickControlGUI.guiTexture.enabled=false;
				otherSideGUI.guiTexture.enabled=true;
				topMenuGUI.guiTexture.enabled=false;
				
				
		}
		else{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu=true;
			isAccessoriesMenu=false;
			GUISettingsButton.guiTexture.texture=settingsButtonActiveGUI;
			
			settingsMenuGUI.guiTexture.enabled=true;
			accessoriesMenuGUI.guiTexture.enabled=false;
			
			slowMoGUI.guiTexture.enabled=true;
			unlimitedAmmoGUI.guiTexture.enabled=true;
			thumbstickControlGUI.guiTexture.enabled=true;
			
			otherSideGUI.guiTexture.enabled=false;
			topMenuGUI.guiTexture.enabled=true;
			if(isTutorialOn==true){
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy=false;
	}
	
	public virtual void CheckCloseSettings (){
			// && binds tighter than ||, so the menu closes when it is open and the tap is outside
			// both the panel and the gun-selection control, or whenever the close control is hit.
			// For example, a tap on the slow-motion control inside the panel leaves the menu open.
			if(((GUIElement)settingsMenuGUI.guiTexture).HitTest(fingerPos)==false && isSettingsMenu==true && ((GUIElement)GUIControlSelectGun.guiTexture).HitTest(fingerPos)==false || ((GUIElement)GUIControlCloseMenu.guiTexture).HitTest(fingerPos)){
				StartCoroutine(ToggleSettings());
			}
	}
	
	public virtual void CheckTutorial (){
			if(((GUIElement)GUITutorialButton.guiTexture).HitTest(fingerPos)){
					ToggleTutorialObjects();
			}
	}
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and starts a zoom-out if zoomed in (both
	/// silencer branches do the same), then shows the current stage. Turning it off hides the text
	/// and arrow and fades out the other hints.
	/// </summary>
	public virtual void ToggleTutorialObjects (){
			if(isTutorialOn==false){
					if(isSlowMo==true){
						SlowMo();
					}
					GUITutorialButton.guiTexture.texture=tutorialButtonActiveGUI;
					isTutorialOn=true;
					tutorialText.guiTexture.enabled=true;//turn on tutorial mode
					
					if(silenced==false){
							if(zoomedIn==true){
									StartCoroutine(Zoom());
							}
					}
					else{
							if(zoomedIn==true){
								StartCoroutine(Zoom());
							}
					}
					
					TutorialStep(tutorialStep);
			}
			else{
					isTutorialOn=false;
					tutorialText.guiTexture.enabled=false;
					TutorialArrow.guiTexture.enabled=false;
					GUITutorialButton.guiTexture.texture=tutorialButtonInactiveGUI;
				
				if(TutorialTrigger.enabled==true){
					StartCoroutine(FadeOut(TutorialTrigger));//those if-statements prevent and infinite loop if one is already fading out.
				}
				if(TutorialChamber.enabled==true){
					StartCoroutine(FadeOut(TutorialChamber));
				}
				if(TutorialHammer.enabled==true){
					StartCoroutine(FadeOut(TutorialHammer));
				}
				if(TutorialArrow.enabled==true){
					StartCoroutine(FadeOut(TutorialArrow));
				}
			}
	}
	
	/// <summary>
	/// Each step, 0.016 s apart, moves the arrow 4*deltaTime/slowMoFactor of the way toward
	/// arrowDestination. The loop runs only while the tutorial stays on stage 4, and arrowAnimating
	/// stops a second copy from starting.
	/// </summary>
	public virtual IEnumerator AnimateArrow (){
		TutorialArrow.guiTexture.enabled=true;
		Transform arrowTransform=null;
		arrowTransform=TutorialArrow.transform;
		arrowAnimating=true;
		while(tutorialStep==4 && isTutorialOn==true){
			float calculateDestination=Mathf.Lerp(arrowTransform.position.x,arrowDestination,Time.deltaTime*4/slowMoFactor);
			Vector3 temp=arrowTransform.position;
			temp.x=calculateDestination;
			arrowTransform.position=temp;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating=false;
	}
	
	public virtual void CheckFireButton (){
			// The same isBusy and isFiring guard as FireFromButton, so a tap during a shot neither
			// fires nor turns navigation off.
			if(((GUIElement)GUIFireButton.guiTexture).HitTest(fingerPos) && isBusy==false && isFiring==false){
					FireFromButton();
					cameraControlScript.SetNavigate(false);
			}
	}
	
	/// <summary>
	/// Shared by the fire button and shake firing. The button texture turns active even when no
	/// shot starts, and Update restores it on mouse-up.
	/// </summary>
	public virtual void FireFromButton (){
			if(isBusy==false && isFiring==false){
					StartCoroutine(PrepFireGun());
			}
			GUIFireButton.guiTexture.texture=fireButtonActiveGUI;
	}
	
	public virtual void CheckReloadButton (){
			// A pending bump takes the press in place of a reload.
			if(((GUIElement)GUIControlReload.guiTexture).HitTest(fingerPos)){
					if(needsBump==false){
							cameraControlScript.SetNavigate(false);
							StartCoroutine(Reload());
					}
					else{
							needsBump=false;
							Bump();
					}
			}
	}
		
	/// <summary>
	/// Opens the barrel when closed and closes it when open. It does nothing but set and clear
	/// reloading while a shot is in progress. The tutorial stage is chosen from the ammo count
	/// before the animation.
	/// </summary>
	public virtual IEnumerator Reload (){
			reloading=true;
		if(isFiring==false){
			// Closing hides every loose cartridge and resets its sprite offset, so a later opening
			// starts from the first frame. The 0.165 s wait lets the close sound play later in the
			// animation.
			if(barrelOpen==true){//if barrel is open. close it.
						if(ammo==0){
								TutorialStep(3);
						}
						else{
								TutorialStep(1);
						}
						chamberOut=false;
						barrelOpen=false;
						// With no rounds the chambered flag is left as it was.
						if(ammo>0){
								chambered=true;
						}
						gunBody.animation.Rewind("BarrelUp");
						gunBody.animation.Play("BarrelUp");
						reloadColl.active=false;
						load1.active=false;
						load2.active=false;
						load3.active=false;
						load4.active=false;
						load5.active=false;
						load6.active=false;
						load1.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
						load2.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
						load3.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
						load4.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
						load5.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
						load6.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
						yield return new WaitForSeconds(0.165f);
						audio.PlayOneShot(closeChamberSound);
			}
			
			else if(barrelOpen==false){
						// Opening lines the cartridges up in their row, then activates one for
						// each empty chamber. With ammo n, load(n+1) to load6 are shown and marked
						// Ready. For example, ammo 2 shows load3 to load6.
						if(ammo<6){
								TutorialStep(4);
						}
						else{
								TutorialStep(5);
						}
						load1.transform.position=reloadReturnPosition;
						load2.transform.position=reloadReturnPosition-new Vector3(distanceBetweenBullets,0,0);
						load3.transform.position=reloadReturnPosition-new Vector3(2*distanceBetweenBullets,0,0);
						load4.transform.position=reloadReturnPosition-new Vector3(3*distanceBetweenBullets,0,0);
						load5.transform.position=reloadReturnPosition-new Vector3(4*distanceBetweenBullets,0,0);
						load6.transform.position=reloadReturnPosition-new Vector3(5*distanceBetweenBullets,0,0);
						
				audio.PlayOneShot(openChamberSound);
				
				chamberOut=true;
				barrelOpen=true;
				reloadColl.active=true;
				
				gunBody.animation.Rewind("BarrelDown");
				gunBody.animation.Play("BarrelDown");
				
				switch(ammo){
					case 0:
						load1.active=true;
						load2.active=true;
						load3.active=true;
						load4.active=true;
						load5.active=true;
						load6.active=true;
						load1Ready=true;
						load2Ready=true;
						load3Ready=true;
						load4Ready=true;
						load5Ready=true;
						load6Ready=true;
						break;
					case 1:
						load2.active=true;
						load3.active=true;
						load4.active=true;
						load5.active=true;
						load6.active=true;
						load2Ready=true;
						load3Ready=true;
						load4Ready=true;
						load5Ready=true;
						load6Ready=true;

						break;
					case 2:
						load3.active=true;
						load4.active=true;
						load5.active=true;
						load6.active=true;
						load3Ready=true;
						load4Ready=true;
						load5Ready=true;
						load6Ready=true;
						break;
					case 3:
						load4.active=true;
						load5.active=true;
						load6.active=true;
						load4Ready=true;
						load5Ready=true;
						load6Ready=true;
						break;
					case 4:
						load5.active=true;
						load6.active=true;
						load5Ready=true;
						load6Ready=true;
						break;
					case 5:
						load6.active=true;
						load6Ready=true;
						break;
				}
				
				
				// With all six rounds there is nothing to load, so the reload collider stays off.
				if(ammo==6){
					reloadColl.active=false;
				}
			}
		}
		reloading=false;
	}
	
	public virtual void Bump (){
		// Sets ammo to 7 and shows the full indicator. The animation played depends on topLock.
		ammo=7;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.texture=ammo6;
		
		if(topLock==false){
				gunBody.animation.Rewind("Bump");
				gunBody.animation.Play("Bump");
		}
		else{
				gunBody.animation.Rewind("BumpToplock");
				gunBody.animation.Play("BumpToplock");
		}
	}
	
	/// <summary>
	/// Raycasts up to 5 units from the main camera. A tap on the trigger collider fires only when
	/// not zoomed in, because zoomed-in firing uses the trigger drag in SlideTouch.
	/// </summary>
	public virtual void CheckColliders (){
		if(isFiring==false){
				Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit=new RaycastHit();
			if(Physics.Raycast(ray,out hit,5)){
				Transform hitObject=hit.transform as Transform;
				
				if(hit.collider.name=="TriggerControl" && zoomedIn==false){
						cameraControlScript.SetNavigate(false);
						if(isBusy==false && isFiring==false && zooming==false ){
								StartCoroutine(PrepFireGun());
						}
				}
			}
		}
	}
	
	/// <summary>
	/// With the barrel closed and the hammer cocked, it advances the chamber and plays the rotation
	/// frames. Otherwise it only plays an empty click. Either way it then tries FireGun, whose own
	/// checks decide whether a shot happens.
	/// </summary>
	public virtual IEnumerator PrepFireGun (){
		if(chamberOut==false && isCocked==true){//if pressed trigger with top off and cocked
			// %6+1 cycles through 1 to 6: 3 becomes 4 and 6 becomes 1.
			chamberPosition=chamberPosition%6+1;
			switch(chamberPosition){
				case 1:
					if(position1==true){
						chambered=true;
					}
					else{
						chambered=false;
					}
					break;
				case 2:
					if(position2==true){
						chambered=true;
					}
					else{
						chambered=false;
					}
					break;
				case 3:
					if(position3==true){
						chambered=true;
					}
					else{
						chambered=false;
					}
					break;
				case 4:
					if(position4==true){
						chambered=true;
					}
					else{
						chambered=false;
					}
					break;
				case 5:
					if(position5==true){
						chambered=true;
					}
					else{
						chambered=false;
					}
					break;
				case 6:
					if(position6==true){
						chambered=true;
					}
					else{
						chambered=false;
					}
					break;
			}
			int incrementRef2=0;//counter to control selecting chambered frame above as well as loop below.
			if(viewNormal==true){
					foreach (GameObject chamberFrame in chamberFrames) {
						chamberFrame.renderer.enabled=false;//turn off current frame
						// The index wraps modulo 5: when the counter is 4, the frame turned on is
						// index 0.
						chamberFrames[(incrementRef2+1)%5].renderer.enabled=true;//turn on next frame
						incrementRef2+=1;//up counter to select next frame on next loop
						yield return new WaitForSeconds(0.016f);
					}
			}
			else{
					foreach (GameObject chamberFrameOS in chamberFramesOS) {
						chamberFrameOS.renderer.enabled=false;//turn off current frame
						chamberFramesOS[(incrementRef2+1)%5].renderer.enabled=true;//turn on next frame
						incrementRef2+=1;//up counter to select next frame on next loop
						yield return new WaitForSeconds(0.016f);
					}
			}
		}
		else{
			audio.PlayOneShot(emptyClick);
		}
		
			if(chamberSpinning==false){//did not use SpinChamber();
					StartCoroutine(FireGun());
			}
			else{
					int chamberRotVar=new int();
					// Random.Range with int arguments excludes the maximum, so values run 0 to 9.
					// Only 6 to 9 fire, 4 out of 10, while a spin is running.
					chamberRotVar=Random.Range(0,10);
					if(chamberRotVar>5){
						StartCoroutine(FireGun());
					}
					else{
						isCocked=false;
						gunBody.animation.Play("HammerForward");
						audio.PlayOneShot(emptyClick);
					}
			}
	}//PrepFireGun
	
	/// <summary>
	/// A round is fired only when the hammer is cocked, a live round is chambered, the barrel is
	/// closed and ammo is above 0. Cocked but empty drops the hammer with a click, and uncocked
	/// plays the close sound. Stage 3 is chosen at ammo 1 because this check runs before the
	/// decrement.
	/// </summary>
	public virtual IEnumerator FireGun (){
		if(ammo==1){//this happens before chamber clears
				TutorialStep(3);
		}
		if(isTutorialOn==true){
			if(firstBulletFired==false){
				firstBulletFired=false;
				StartCoroutine(FadeOut(TutorialTrigger));
				if(tutorialStep==1){
					skipOne=true;
					TutorialStep(2);
				}
			}
		}
		if(isCocked==true){
			// The chamber just fired is marked spent so later rotations find it empty.
			// spentShellsInChamber feeds the case sprites and sounds in UnloadShells.
			if(chambered==true && chamberOut==false && ammo>0){
				switch(chamberPosition){
					case 1:
						position1=false;
						break;
					case 2:
						position2=false;
						break;
					case 3:
						position3=false;
						break;
					case 4:
						position4=false;
						break;
					case 5:
						position5=false;
						break;
					case 6:
						position6=false;
						break;
				}
				// In unlimited mode UpdateClip turns an ammo of 1 into 7 and refills every
				// chamber, so the count cycles 7, 6, ..., 2, 1, 7 and never reaches 0.
				if(ammo>0){
						ammo=ammo-1;
						spentShellsInChamber=spentShellsInChamber+1;
						UpdateClip();
				}
				
				// TriggerHold sets isFiring for 0.5 s, which blocks new shots and barrel drags
				// while the fire animation and flash play.
				StartCoroutine(TriggerHold());
				isCocked=false;
				gunBody.animation.Rewind("Fire");
				gunBody.animation.Play("Fire");
				
				if(ammo>0){
					TutorialStep(1);
				}
				else{
					TutorialStep(3);
				}
				
				Flash();
				yield return new WaitForSeconds(0.6f);
			}
			else{
				isCocked=false;
				gunBody.animation.Play("HammerForward");
				audio.PlayOneShot(emptyClick);
			}
		}
		else{
			audio.PlayOneShot(closeChamberSound);
		}
	}
	
	public virtual void EjectShell (){
				
	}
	
	/// <summary>
	/// Plays a sprite sheet with 8 columns (x step 1/8) and 8 rows (y step -1/16),
	/// animationFrameTime apart. fast is added to the column step, so fast = 1 shows columns 0, 2,
	/// 4 and 6. A second pass always steps by two columns.
	/// </summary>
	public virtual IEnumerator ShellSpin (GameObject shell,int fast){
			yield return new WaitForSeconds(0.02f);
		
			for(float j=0; j<8; j+=1){
				for(int i=0; i<8; i+=1){
						shell.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f*i,j*-0.0625f));
						yield return new WaitForSeconds(animationFrameTime);
						i+=fast;//skip every other frame (faster animation) when the other side of the chamber
				}
			}
		
				for(float j=0; j<8; j+=1){
					for(int i=0; i<8; i+=2){
						shell.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f*i,j*-0.0625f));
						yield return new WaitForSeconds(animationFrameTime);
					}
				}
	}//ShellSpin
	
	/// <summary>
	/// Shows the indicator texture for the current count. At one round left it marks all six
	/// chambers live whatever the mode, and in unlimited mode it also sets ammo to 7. A count of 7
	/// matches no case and leaves the texture unchanged.
	/// </summary>
	public virtual void UpdateClip (){
		switch(ammo){
			case 0:
				clipIndicator.guiTexture.texture=ammo0;
				break;
			case 1:
				clipIndicator.guiTexture.texture=ammo1;
				if(unlimitedAmmo==true){
					ammo=7;
				}
				position1=true;
				position2=true;
				position3=true;
				position4=true;
				position5=true;
				position6=true;
				break;
			case 2:
				clipIndicator.guiTexture.texture=ammo2;
				break;
			case 3:
				clipIndicator.guiTexture.texture=ammo3;
				break;
			case 4:
				clipIndicator.guiTexture.texture=ammo4;
				break;
			case 5:
				clipIndicator.guiTexture.texture=ammo5;
				break;
			case 6:
				clipIndicator.guiTexture.texture=ammo6;
				break;
		}
	}
		
	/// <summary>
	/// The unsilenced shot enables the muzzle flash and restarts its animation at index 0. The
	/// silenced shot only plays its sound.
	/// </summary>
	public virtual void Flash (){
		if(silenced==false){
				newMuzzleFlash.active=true;
				newMuzzleAnimationScript.animationIndex=0;
				audio.PlayOneShot(gunShot);
		}
		else{
				audio.PlayOneShot(silencedGunShot);
		}
	}
	
	public virtual void EjectBullet (){
		
	}
	
	/// <summary>
	/// Same frame walk as ShellSpin, offset by 0.5 in y, so it uses the other half of the sheet.
	/// </summary>
	public virtual IEnumerator BulletSpin (GameObject bullet,int fast){
			yield return new WaitForSeconds(0.02f);
		for(float j=0; j<8; j+=1){
			for(int i=0; i<8; i+=1){
				bullet.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f*i,0.5f+j*-0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i+=fast;//skip every other frame (faster animation) when the other side of the chamber
			}
		}
		
				for(float j=0; j<8; j+=1){
					for(int i=0; i<8; i+=2){
						bullet.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.125f*i,0.5f+j*-0.0625f));
						yield return new WaitForSeconds(animationFrameTime);
					}
				}
	}
	
	/// <summary>
	/// Both waits use scaled time, so in slow motion isFiring lasts 2 real seconds and slideHold
	/// 2.8.
	/// </summary>
	public virtual IEnumerator TriggerHold (){
		isFiring=true;
		slideHold=true;
		yield return new WaitForSeconds(0.5f);
		isFiring=false;
		yield return new WaitForSeconds(0.2f);
		slideHold=false;
	}
	
	public virtual void CheckSlide (){
				
	}
	
	public virtual void SetFilteredTexture(Texture2D newTexture){
		
	}
	
	/// <summary>
	/// Called every held frame. It raycasts the pointer up to 5 units, and the name of the hit
	/// collider picks the branch. Offsets taken on a drag's first frame are stored behind flags
	/// that Update clears on mouse-up.
	/// </summary>
	public virtual void SlideTouch (){
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit=new RaycastHit();
		if(Physics.Raycast(ray,out hit,5)){
				
						
				if(hit.collider.name=="BarrelControl" && isFiring==false && reloading==false){
					
						if(barrelTouched==false){
							barrelTouched=true;
							barrelOffset=hit.point.y;
						}
						// Example: a touch starting at y 0.30 that moves to 0.24 gives -0.06, past
						// -0.05, so the barrel opens. Moving up more than 0.07 from the start
						// closes an open barrel.
						barrelCalc=hit.point.y-barrelOffset;
						if(barrelCalc<-0.05f && ableToOpen==true && barrelOpen==false){
								ableToOpen=false;//not to try opening the barrel again (wobbling at the peak threshold)
								chamberOut=true;
								StartCoroutine(Reload());
						}

						if(barrelCalc>0.07f && ableToOpen==true && barrelOpen==true){
							ableToOpen=false;
							chamberOut=false;
							StartCoroutine(Reload());
						}
				}//BarrelControl
				
				if(hit.collider.name=="SpinControl"){//check here if barrel is out before you trigger the bullet spin
						if(spinPositionTouched==false){
							spinPositionTouched=true;
							spinTouch=hit.point.y;
						}
					// Any move below the first touched y while the barrel is open starts a single
					// spin. chamberSpinning blocks another until SpinChamber ends.
					if(hit.point.y<spinTouch && chamberSpinning==false && chamberOut==true){
						chamberSpinning=true;
						StartCoroutine(SpinChamber());
					}

				}
				
				if(hit.collider.name=="SlideControl"){//use triangle precluding height
						if(slideOffsetCalc==false){
								slideOffsetCalc=true;
								originalSlideTouch=hit.point;
						}
					// Cocks once when the pointer moves more than 0.0005 both left and down since
					// the previous frame. hammerSoundHasTriggered tells the mouse-up code that
					// this touch cocked the hammer, so it updates chambered.
					if(hit.point.x<lastSlideTouch.x-0.0005f){
						if(hit.point.y<lastSlideTouch.y-0.0005f && isCocked==false){
								hammerSoundHasTriggered=true;//if hammer has not hit the gun first
								isCocked=true;
								audio.PlayOneShot(pullBack);
								gunBody.animation.Play("HammerBack");
								
								if(chambered==true){
										TutorialStep(2);
								}
								else{
										TutorialStep(3);
								}
						}
					}
					lastSlideTouch=hit.point;
				}//SlideControl
				
				if(hit.collider.name=="TriggerControl" && zoomedIn==true){
						slidingTrigger=true;//stop movement of sight post when pressing fire
						cameraControlScript.SetNavigate(false);
						if(triggerOffsetCalc==false){
							triggerOffset=hit.point.x;
							triggerOffsetCalc=true;
						}
						
						// The trigger follows half the finger's x travel from the first hit. For
						// example, a rest x of -0.12 and a drag of -0.1 give -0.17. The trigger
						// moves only while the value is between -0.159 and its rest x.
						triggerCalc=triggerReturnPosition+(hit.point.x-triggerOffset)/2;//slow trigger calc down to prevent fishtailing
						if(triggerCalc>-0.159f && triggerCalc<triggerReturnPosition){
							trigger.transform.position=new Vector3(triggerCalc,trigger.transform.position.y,trigger.transform.position.z);
						}

						// Fires once the value passes -0.16. triggerPulledBack stops further shots
						// until mouse-up clears it, even if the finger stays past the line.
						if(triggerCalc<-0.16f && triggerPulledBack==false){
							triggerPulledBack=true;//if touch is pulled far enough off of it to trigger ignition but prevent double ignition from remaining in "triggered-zone"
							if(isBusy==false && zooming==false){
									StartCoroutine(PrepFireGun());
							}
						}
						triggerSliding=true;
				}//TriggerControl
				
				
				if(hit.collider.name=="ReloadControl"){
						cameraControlScript.SetNavigate(false);
						// On the drag's first frame, the Bullet controls are tested in order and a
						// later match overrides an earlier one. fingerPos still holds the press
						// position, so the number of cartridges is fixed by where the touch began.
						if(reloadOffsetCalc==false){
								reloadOffset=hit.point.x;
								if(((GUIElement)GUIControlBullet1.guiTexture).HitTest(fingerPos)){
										bulletsToMove=6;
								}
								if(((GUIElement)GUIControlBullet2.guiTexture).HitTest(fingerPos)){
										bulletsToMove=5;
								}
								if(((GUIElement)GUIControlBullet3.guiTexture).HitTest(fingerPos)){
										bulletsToMove=4;
								}
								if(((GUIElement)GUIControlBullet4.guiTexture).HitTest(fingerPos)){
										bulletsToMove=3;
								}
								if(((GUIElement)GUIControlBullet5.guiTexture).HitTest(fingerPos)){
										bulletsToMove=2;
								}
								if(((GUIElement)GUIControlBullet6.guiTexture).HitTest(fingerPos)){
										bulletsToMove=1;
								}
								reloadOffsetCalc=true;
								slidingBullets=true;
						}
						// On the other side the camera faces the other way, so the x travel is
						// subtracted to keep the drag direction matching the screen.
						if(viewNormal==true){
								reloadCalc=reloadReturnPosition.x+(hit.point.x-reloadOffset);
						}
						else{
								reloadCalc=reloadReturnPosition.x-(hit.point.x-reloadOffset);
						}
					// Cartridges move only while the drag is to the right of the row's starting x.
					// Cartridge k goes to reloadCalc-(k-1)*distanceBetweenBullets, so the row
					// keeps its spacing.
					if(reloadCalc>=reloadReturnPosition.x){
						if(bulletsToMove>0){
							if(load1Ready==true){
								load1.transform.position=new Vector3(reloadCalc,load1.transform.position.y,load1.transform.position.z);
							}
						}

						if(bulletsToMove>1){
							if(load2Ready==true){
								load2.transform.position=new Vector3(reloadCalc-distanceBetweenBullets,load2.transform.position.y,load2.transform.position.z);
							}
						}
	
						if(bulletsToMove>2){
							if(load3Ready==true){
								load3.transform.position=new Vector3(reloadCalc-2*distanceBetweenBullets,load3.transform.position.y,load3.transform.position.z);
							}
						}
						
						if(bulletsToMove>3){
							if(load4Ready==true){
								load4.transform.position=new Vector3(reloadCalc-3*distanceBetweenBullets,load4.transform.position.y,load4.transform.position.z);
							}
						}
						
						if(bulletsToMove>4){
							if(load5Ready==true){
								load5.transform.position=new Vector3(reloadCalc-4*distanceBetweenBullets,load5.transform.position.y,load5.transform.position.z);
							}
						}
						
						if(bulletsToMove>5){
							if(load6Ready==true){
								load6.transform.position=new Vector3(reloadCalc-5*distanceBetweenBullets,load6.transform.position.y,load6.transform.position.z);
							}
						}
						
							// Any Ready cartridge whose x passes 0.108 counts as loaded: Ready is
							// cleared so it triggers once, the fast animation is chosen in slow
							// motion, and AnimateShell updates the ammo. These checks cover every
							// Ready cartridge, not only the ones being dragged.
							if(load1.transform.position.x>0.108f){
								if(load1Ready==true){
										load1Ready=false;
									if(isSlowMo==true){
										load1.animation.Rewind("LoadFast");
										load1.animation.Play("LoadFast");
									}
									else{
										load1.animation.Rewind("Load");
										load1.animation.Play("Load");
									}
									StartCoroutine(AnimateShell(load1,1));
								}
							}
							if(load2.transform.position.x>0.108f){
								if(load2Ready==true){
										load2Ready=false;
									if(isSlowMo==true){
										load2.animation.Rewind("LoadFast");
										load2.animation.Play("LoadFast");
									}
									else{
										load2.animation.Rewind("Load");
										load2.animation.Play("Load");
									}
									StartCoroutine(AnimateShell(load2,2));
								}
							}
							if(load3.transform.position.x>0.108f){
								if(load3Ready==true){
										load3Ready=false;
									if(isSlowMo==true){
										load3.animation.Rewind("LoadFast");
										load3.animation.Play("LoadFast");
									}
									else{
										load3.animation.Rewind("Load");
										load3.animation.Play("Load");
									}
									StartCoroutine(AnimateShell(load3,3));
								}
							}
							if(load4.transform.position.x>0.108f){
								if(load4Ready==true){
										load4Ready=false;
									if(isSlowMo==true){
										load4.animation.Rewind("LoadFast");
										load4.animation.Play("LoadFast");
									}
									else{
										load4.animation.Rewind("Load");
										load4.animation.Play("Load");
									}
									StartCoroutine(AnimateShell(load4,4));
								}
							}
							if(load5.transform.position.x>0.108f){
								if(load5Ready==true){
										load5Ready=false;
									if(isSlowMo==true){
										load5.animation.Rewind("LoadFast");
										load5.animation.Play("LoadFast");
									}
									else{
										load5.animation.Rewind("Load");
										load5.animation.Play("Load");
									}
									StartCoroutine(AnimateShell(load5,5));
								}
							}
							if(load6.transform.position.x>0.108f){
								if(load6Ready==true){
										load6Ready=false;
									if(isSlowMo==true){
										load6.animation.Rewind("LoadFast");
										load6.animation.Play("LoadFast");
									}
									else{
										load6.animation.Rewind("Load");
										load6.animation.Play("Load");
									}
									// Loading the sixth cartridge moves the tutorial to stage 5.
									TutorialStep(5);
									StartCoroutine(AnimateShell(load6,6));
								}
							}
					}
			}//ReloadContol
		}
	}
	
	/// <summary>
	/// Ejects the cylinder. It shows one unload object per case, moves the first
	/// spentShellsInChamber of them to the spent frame (y offset -0.0625), and queues the drop
	/// sounds. It then empties all chamber state and sets out six fresh cartridges Ready for
	/// loading. unloadingShells stays true for 1 scaled second. Counts above 6 match no case.
	/// </summary>
	public virtual IEnumerator UnloadShells(){
			unloadingShells=true;
		switch(shellsInChamber){
			case 0:
				break;
			case 1:
				unload1.active=true;
				unload2.active=false;
				unload3.active=false;
				unload4.active=false;
				unload5.active=false;
				unload6.active=false;
				break;
			case 2:
				unload1.active=true;
				unload2.active=true;
				unload3.active=false;
				unload4.active=false;
				unload5.active=false;
				unload6.active=false;
				break;
			case 3:
				unload1.active=true;
				unload2.active=true;
				unload3.active=true;
				unload4.active=false;
				unload5.active=false;
				unload6.active=false;
				break;
			case 4:
				unload1.active=true;
				unload2.active=true;
				unload3.active=true;
				unload4.active=true;
				unload5.active=false;
				unload6.active=false;
				break;
			case 5:
				unload1.active=true;
				unload2.active=true;
				unload3.active=true;
				unload4.active=true;
				unload5.active=true;
				unload6.active=false;
				break;
			case 6:
				unload1.active=true;
				unload2.active=true;
				unload3.active=true;
				unload4.active=true;
				unload5.active=true;
				unload6.active=true;
				break;
		}
		unload1.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
		unload2.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
		unload3.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
		unload4.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
		unload5.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
		unload6.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
		
			// Example: 4 cases with 2 spent shows unload1 to unload4, with unload1 and unload2 on
			// the spent frame.
			switch(spentShellsInChamber){
				case 0:
					break;
				case 1:
					unload1.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					break;
				case 2:
					unload1.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload2.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					break;
				case 3:
					unload1.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload2.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload3.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					break;
				case 4:
					unload1.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload2.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload3.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload4.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					break;
				case 5:
					unload1.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload2.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload3.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload4.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload5.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					break;
				case 6:
					unload1.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload2.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload3.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload4.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload5.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					unload6.renderer.material.SetTextureOffset("_MainTex",new Vector2(0,-0.0625F));
					break;
			}
			// The counts are passed before they are reset to zero, so the sounds match the cases
			// shown.
			StartCoroutine(UnloadShellSounds(shellsInChamber,spentShellsInChamber));
			shellsInChamber=0;
			spentShellsInChamber=0;
			ammo=0;
			position1=false;
			position2=false;
			position3=false;
			position4=false;
			position5=false;
			position6=false;
		
		load1.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
		load2.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
		load3.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
		load4.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
		load5.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
		load6.renderer.material.SetTextureOffset("_MainTex",Vector2.zero);
			load1.transform.position=reloadReturnPosition;
			load2.transform.position=reloadReturnPosition-new Vector3(distanceBetweenBullets,0,0);
			load3.transform.position=reloadReturnPosition-new Vector3(2*distanceBetweenBullets,0,0);
			load4.transform.position=reloadReturnPosition-new Vector3(3*distanceBetweenBullets,0,0);
			load5.transform.position=reloadReturnPosition-new Vector3(4*distanceBetweenBullets,0,0);
			load6.transform.position=reloadReturnPosition-new Vector3(5*distanceBetweenBullets,0,0);
			
			load1.active=true;
			load2.active=true;
			load3.active=true;
			load4.active=true;
			load5.active=true;
			load6.active=true;

			load1Ready=true;
			load2Ready=true;
			load3Ready=true;
			load4Ready=true;
			load5Ready=true;
			load6Ready=true;

		
			unloadParent.animation.Play("Unload");
			clipIndicator.guiTexture.texture=ammo0;

			yield return new WaitForSeconds(1);
			unloadingShells=false;
	}
	
	/// <summary>
	/// After 1 s, plays one sound per case. The first `spent` cases pick one of three spent-case
	/// clips (Random.Range(0,3) gives 0 to 2), and the rest play the live-round clip. The first gap
	/// is 0 to 0.2 s and later gaps are 0 to 0.3 s.
	/// </summary>
	public virtual IEnumerator UnloadShellSounds(int shells, int spent){
			yield return new WaitForSeconds(1);
				float randomWaitTime=Random.Range(0f,0.2f);
				int shellReference=new int();
				
			for(int i=0; i<shells; i++){
					if(spent>0){
							shellReference=Random.Range(0,3);
						switch(shellReference){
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
						spent-=1;
					}
					else{
						audio.PlayOneShot(shellFull);
					}
				yield return new WaitForSeconds(randomWaitTime);
				randomWaitTime=Random.Range(0f,0.3f);
			}
	}
	
	/// <summary>
	/// Picks a random chamber 1 to 6 (the int maximum is excluded), then plays the rotation frames.
	/// i takes 0 to 5, so there are six passes over the frame array, and incrementRef carries over
	/// between passes. While this runs, chamberSpinning sends PrepFireGun down its random-fire
	/// path.
	/// </summary>
	public virtual IEnumerator SpinChamber (){
		chamberPosition=Random.Range(1,7);
		audio.PlayOneShot(spinChamberSound);
		float spinIndex=new float();
		int incrementRef=0;
		if(viewNormal==false){
				for(float i=0; i<5.5f; i+=1){
					foreach (GameObject chamberFrameOS in chamberFramesOS) {
						chamberFrameOS.renderer.enabled=false;
						chamberFramesOS[(incrementRef+1)%5].renderer.enabled=true;
						incrementRef+=1;
						yield return new WaitForSeconds(0.016f);
					}
				}
		}
		else{
				for(float i=0; i<5.5f; i+=1){
					foreach (GameObject chamberFrame in chamberFrames) {
						chamberFrame.renderer.enabled=false;
						chamberFrames[(incrementRef+1)%5].renderer.enabled=true;
						incrementRef+=1;
						yield return new WaitForSeconds(0.016f);
					}
				}
		}
		chamberSpinning=false;
	}
	
	/// <summary>
	/// Keeps slidingBullets set after a release. In slow motion it waits 1*0.25*2 = 0.5 scaled
	/// seconds, which at timeScale 0.25 is 2 real seconds. Otherwise it waits 1 second.
	/// </summary>
	public virtual IEnumerator ReloadHold (){
			if(isSlowMo==true){
					yield return new WaitForSeconds(1*slowMoFactor*2);
			}
			else{
					yield return new WaitForSeconds(1);
			}
			slidingBullets=false;
	}
	
	/// <summary>
	/// Always stores the stage and sets the text texture, but starts fades only while the tutorial
	/// is on. Each stage fades in its own hint and fades out the others, and checking enabled first
	/// stops a running fade from being restarted.
	/// </summary>
	public virtual void TutorialStep (int newStep){
			tutorialStep=newStep;
		switch(tutorialStep){
			case 1:
				tutorialText.guiTexture.texture=tutorialStep1;
				
				if(viewNormal==true){
						// Hint positions are in viewport units and mirrored for the other side,
						// where the hammer hint also uses the reversed texture.
						TutorialHammer.transform.position=new Vector3(0.1911238f,0.7816605f,0);	
						TutorialHammer.guiTexture.texture=slideHammer;
				}
				else{
						TutorialHammer.transform.position=new Vector3(0.8051831f,0.7816605f,0);	
						TutorialHammer.guiTexture.texture=slideHammerReverse;
				}
				
				if(isTutorialOn==true){
					if(TutorialHammer.enabled==false){
						StartCoroutine(FadeIn(TutorialHammer));
					}

					if(TutorialChamber.enabled==true){
						StartCoroutine(FadeOut(TutorialChamber));
					}
					if(TutorialArrow.enabled==true){
						StartCoroutine(FadeOut(TutorialArrow));
					}
					if(TutorialTrigger.enabled==true){
						StartCoroutine(FadeOut(TutorialTrigger));
					}
				}
				break;
			case 2:
				tutorialText.guiTexture.texture=tutorialStep2;
				if(viewNormal==true){
						TutorialTrigger.transform.position=new Vector3(0.3702162f,0.4660135f,0);
				}
				else{
						TutorialTrigger.transform.position=new Vector3(0.6326771f,0.4660135f,0);
				}
				if(isTutorialOn==true){

					if(TutorialHammer.enabled==true){
						StartCoroutine(FadeOut(TutorialHammer));
					}
					if(TutorialArrow.enabled==true){
						StartCoroutine(FadeOut(TutorialArrow));
					}
					if(TutorialChamber.enabled==true){
						StartCoroutine(FadeOut(TutorialChamber));
					}
					// skipOne is used once: the trigger hint is not faded in, and the flag is
					// cleared.
					if(skipOne==false){
						if(TutorialTrigger.enabled==false){
							StartCoroutine(FadeIn(TutorialTrigger));
						}
					}
					else{
						skipOne=false;
					}
				}
				break;
			case 3:
				tutorialText.guiTexture.texture=tutorialStep3;
				if(isTutorialOn==true){
					if(TutorialHammer.enabled==true){
						StartCoroutine(FadeOut(TutorialHammer));
					}
					if(TutorialTrigger.enabled==true){
						StartCoroutine(FadeOut(TutorialTrigger));
					}
					if(TutorialChamber.enabled==false){
						StartCoroutine(FadeIn(TutorialChamber));
					}
				}
				break;
			case 4:
				tutorialText.guiTexture.texture=tutorialStep4;
				// Resets the arrow to its start x of 0.2987 and sets its target to 0.6879.
				// AnimateArrow starts only if no copy is already running.
				TutorialArrow.transform.position=new Vector3(0.2987f,0.2426f,0);
				arrowDestination=0.6879f;
				if(isTutorialOn==true){
					if(TutorialArrow.enabled==false){
						StartCoroutine(FadeIn(TutorialArrow));
						
						if(arrowAnimating==false){
							StartCoroutine(AnimateArrow());
						}
					}
					if(TutorialHammer.enabled==true){
						StartCoroutine(FadeOut(TutorialHammer));
					}
					if(TutorialTrigger.enabled==true){
						StartCoroutine(FadeOut(TutorialTrigger));
					}
					if(TutorialChamber.enabled==true){
						StartCoroutine(FadeOut(TutorialChamber));
					}
				}
				break;
			case 5:
				tutorialText.guiTexture.texture=tutorialStep5;
				if(isTutorialOn==true){
					if(TutorialArrow.enabled==true){
						StartCoroutine(FadeOut(TutorialArrow));
					}
					if(TutorialChamber.enabled==false){
						StartCoroutine(FadeIn(TutorialChamber));
					}
					if(TutorialHammer.enabled==true){
						StartCoroutine(FadeOut(TutorialHammer));
					}
					if(TutorialTrigger.enabled==true){
						StartCoroutine(FadeOut(TutorialTrigger));
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Enables the texture at alpha 0, then raises alpha by 0.025 each frame for about 20 frames,
	/// and finally sets exactly 0.5, the hints' normal opacity.
	/// </summary>
	public virtual IEnumerator FadeIn (GUITexture fadeIn){
		Color startColor=fadeIn.color;
		startColor.a=0f;
		fadeIn.color=startColor;
		fadeIn.guiTexture.enabled=true;
		for(float i=0f; i<0.5f; i+=0.025f){
				float calculateColor=i;
				Color tempColor=fadeIn.color;
				tempColor.a=calculateColor;
				fadeIn.color=tempColor;
				yield return null;
		}
		float finalOpacity=0.5f;
		Color finalColor=fadeIn.color;
		finalColor.a=finalOpacity;
		fadeIn.color=finalColor;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, disables the texture, then sets alpha back to 0.5
	/// so a later enable or FadeIn starts from a known value.
	/// </summary>
	public virtual IEnumerator FadeOut (GUITexture fadeOut){
		for(float i=0.5f; i>0f; i-=0.025f){
				float calculateColor=i;
				Color tempColor=fadeOut.color;
				tempColor.a=calculateColor;
				fadeOut.color=tempColor;
				yield return null;
		}
		fadeOut.guiTexture.enabled=false;
		float finalOpacity=0.5f;
		Color finalColor=fadeOut.color;
		finalColor.a=finalOpacity;
		fadeOut.color=finalColor;
	}
	
	/// <summary>
	/// Gets the camera-control and muzzle-animation components and hides the muzzle flash. Start
	/// and many handlers dereference cameraControlScript and newMuzzleAnimationScript, so these
	/// must be set before those run.
	/// </summary>
	public virtual void Main (){
			cameraControlScript=(SWModel3CameraControl)mainCamera.GetComponent(typeof(SWModel3CameraControl));
			newMuzzleAnimationScript=(AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
			newMuzzleFlash.active=false;
			newMuzzleFlash.transform.parent=gunBody.transform;
	}
}
