/*
 * Runs an interactive machine-gun simulator scene. Each frame it reads touch or mouse input,
 * matches it against GUITexture buttons and raycast hits on named control colliders (slide, bipod,
 * magazine, trigger), and animates gun parts by switching renderers, shifting texture offsets and
 * playing animations on gunBody. The shared `ammo` count ties the flow together: charging the
 * slide chambers a round and takes one from it, each shot takes one, reloads and bumps set it to
 * 47, and UpdateClip turns it into a counter texture. Coroutines coordinate through flags such as
 * isBusy, isFiring, zooming, movingToOtherSide, ammoAttached and newAmmoOnScreen, so actions that
 * overlap are dropped. Awake finds GUI objects and loads textures, Main caches component
 * references, Start sets the initial state, and a delayed coroutine caches rest positions that
 * Update and SlideTouch rely on.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DP28Constructor : MonoBehaviour
{
	/// <summary>
	/// Screen position stored at each press. Only the reload-indicator hit test reads it; the other
	/// buttons use fingerPos.
	/// </summary>
	private Vector3 mousePos;
	
	public GameObject gunBody;
	public GameObject slide;
	public GameObject slideOS;
	public GameObject knife;
	public GameObject innerBarrel;
	public GameObject chamber;
	
	public GameObject gunBack;
	public GameObject gunFront;
	public GameObject barrel;
	public GameObject barrelOtherSide;
	
	public GameObject frontLeg;
	public GameObject backLeg;
	public GameObject frontLegOtherSide;
	
	public GameObject magazine;
	/// <summary>
	/// Magazine frames, 10 through 100. Reload turns them on one at a time to animate taking the
	/// magazine off; the OS set below is used instead when the camera is on the other side
	/// (viewNormal false).
	/// </summary>
	public GameObject magazine10;
	public GameObject magazine20;
	public GameObject magazine30;
	public GameObject magazine40;
	public GameObject magazine50;
	public GameObject magazine60;
	public GameObject magazine70;
	public GameObject magazine85;
	public GameObject magazine100;
	
	public GameObject magazineOS;
	public GameObject magazine10OS;
	public GameObject magazine20OS;
	public GameObject magazine30OS;
	public GameObject magazine40OS;
	public GameObject magazine50OS;
	public GameObject magazine60OS;
	public GameObject magazine70OS;
	public GameObject magazine85OS;
	public GameObject magazine100OS;
	
	/// <summary>
	/// Bipod renderers: the unfolded bipod plus two in-between frames (30, 60) that SlideTouch
	/// shows for 0.033 s each while folding or unfolding.
	/// </summary>
	public GameObject bipod;
	public GameObject bipod30;
	public GameObject bipod60;
	
	/// <summary>
	/// Folded-bipod renderers, one per side. ToggleOtherSide swaps them only while bipodFolded is
	/// set.
	/// </summary>
	public GameObject bipodUp;
	public GameObject bipodUpOS;
	
	/// <summary>
	/// Cleared for half a second after a new magazine seats in SlideTouch. While false, Update does
	/// not drop a loose magazine and SlideTouch ignores the magazine control.
	/// </summary>
	public bool canDrop=true;
	
	public bool bipodTouched;
	public bool bipodFolded;
	public bool movingBipod;
	/// <summary>
	/// World x of the first bipod hit in a drag. bipodCalc is the current hit x minus this value,
	/// and a move past ±0.05 folds or unfolds the bipod.
	/// </summary>
	public float bipodTouchPosition;
	public float bipodCalc;
	
	public GameObject barrelLatch;
	public GameObject barrelLatchOtherSide;
	public GameObject barrelLatchOtherSideOpen;
	public GameObject barrelCollider;
	
	public Transform barrelTransform;
	public Transform barrelBounceTransform;
	
	public GameObject handle;
	public GameObject barrelHandle;
	public GameObject barrelHandleOtherSide;
	
	public Transform shellEjectParent;
	public GameObject physicsShellPrefab;
	public GameObject physicsShellPrefab2;
	public GameObject physicsShellPrefab3;
	public GameObject physicsUnspentPrefab4;
	public GameObject physicsUnspentPrefab5;
	public GameObject physicsUnspentPrefab6;
	
	public GameObject groundCollider;
	
	public GameObject newMuzzleFlash;
	
	public GameObject clipFull;
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	
	public GameObject otherColliders;
	
	public Camera mainCamera;
	private Vector3 fingerPos;
	
	public bool firstTouch;
	
	/// <summary>
	/// The GUI fields from here down are reassigned in Awake by hierarchy path or resource path,
	/// which replaces any inspector values.
	/// </summary>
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
	
	public GameObject silencerAttachedGUI;
	
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	
	public GameObject knifeAttachedGUI;
	
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public Texture2D tutorialStep6;
	public Texture2D tutorialStep7;
	public Texture2D tutorialStep8;
	public Texture2D tutorialStep9;
	public Texture2D tutorialStep10;
	
	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialLatch;
	
	/// <summary>
	/// Current tutorial step, 1 to 10. TutorialStep stores it even while the tutorial is hidden, so
	/// turning the tutorial on resumes at this step.
	/// </summary>
	public int tutorialStep=1;
	public bool isTutorialOn;
	
	public bool arrowAnimating;
	public bool arrowAnimatingVertical;
	/// <summary>
	/// Screen-space x (0..1) that AnimateArrow eases the horizontal arrow toward. TutorialStep sets
	/// it for steps 1, 6 and 8, mirrored per side.
	/// </summary>
	public float arrowDestination;
	public float arrowDestinationVertical;
	public bool firstBulletFired;
	
	public Transform cameraTransform;
	
	/// <summary>
	/// Ammo counter GUI. UpdateClip swaps its texture, and a tap on it starts a reload or a bump.
	/// </summary>
	public GUITexture clipIndicator;
	
	public Texture2D ammoBump;
	public Texture2D ammoBumpReverse;
	
	/// <summary>
	/// One counter texture per round count, 47 down to 0, picked by UpdateClip's switch on ammo.
	/// </summary>
	public Texture2D ammo47;
	public Texture2D ammo46;
	public Texture2D ammo45;
	public Texture2D ammo44;
	public Texture2D ammo43;
	public Texture2D ammo42;
	public Texture2D ammo41;
	public Texture2D ammo40;
	public Texture2D ammo39;
	public Texture2D ammo38;
	public Texture2D ammo37;
	public Texture2D ammo36;
	public Texture2D ammo35;
	public Texture2D ammo34;
	public Texture2D ammo33;
	public Texture2D ammo32;
	public Texture2D ammo31;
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
	
	private int downX,downY,upX,upY,mouseX,mouseY;
	
	private float touch1,touch2,touch3;
	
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
	public AudioClip slideSound;
	public AudioClip tripodSound;
	public AudioClip barrelDropSound;
	public AudioClip barrelChink;
	
	/// <summary>
	/// True from a press on the fire button or TriggerControl until release. CheckAutoFire keeps
	/// firing only while this is set.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each release. A new press in that window leaves currentTapReference at
	/// its old value, so its auto-fire timer sees a mismatch and the re-tap fires one shot only.
	/// </summary>
	public bool autoFireHold;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// Set by triggerHold for 0.2 s after a button or trigger shot. It blocks shake firing,
	/// reloads, trigger raycasts and ejecting a chambered round with the slide.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Held by Reload for the length of its animation and by ToggleSettings until the next frame.
	/// It blocks firing, shake firing and reopening settings.
	/// </summary>
	public bool isBusy;
	/// <summary>
	/// True while a finger drags SlideControl. Update uses it to catch the locked-back position,
	/// and release uses it to return the slide and chamber a round.
	/// </summary>
	public bool userSliding;
	public bool triggerSliding;
	public bool movingToOtherSide;
	/// <summary>
	/// Whether a round is ready. Releasing a fully pulled slide sets it when ammo remains, and
	/// firing with ammo at 0 clears it.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	public bool slideSoundPlayed;
	/// <summary>
	/// True while the camera faces the default side. It chooses between the normal and OS renderers
	/// and the mirrored tutorial positions.
	/// </summary>
	public bool viewNormal=true;
	/// <summary>
	/// Z offset added to originalCameraPosition as the camera target. ToggleOtherSide sets 1.72
	/// during the move, then 3.4 (other side) or 0 (normal side).
	/// </summary>
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	
	/// <summary>
	/// Set on the first slide hit of a drag so slideOffset is captured once. Release clears it.
	/// </summary>
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	
	/// <summary>
	/// Set once per pull when the slide passes the lock point, so the pull sound, tutorial step and
	/// unspent-round ejection each happen only once per pull. Release also uses it to decide
	/// whether a round is chambered.
	/// </summary>
	public bool hammerSoundHasTriggered;
	
	public bool needsBump;
	public bool topLock;
	public bool reloading;
	
	/// <summary>
	/// Start overwrites this initial value with 47.
	/// </summary>
	public int ammo=30;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Incremented on every release. ConstantFireTimer continues auto fire only if it still equals
	/// currentTapReference, which is copied at press time, so a release ends the chain.
	/// </summary>
	public int triggerTapReference=0;
	public int currentTapReference=0;
	public int ejectShellReference=1;
	public int ejectBulletReference=1;
	/// <summary>
	/// World x of the first slide hit in a drag. slideCalc measures the slide movement from this
	/// point.
	/// </summary>
	public float slideOffset;
	public float slideCalc;
	/// <summary>
	/// Resting world x of the slide, cached 0.2 s after Start. It is the upper bound for dragging
	/// and the position the slide snaps back to.
	/// </summary>
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. Waits are multiplied by it and lerp rates divided
	/// by it, which keeps menu and camera motion at roughly the same real-time speed while
	/// Time.timeScale is 0.25.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes, each moving 10% toward the raw reading per physics
	/// step. FixedUpdate subtracts them from the raw value to isolate sudden jolts.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time.time of the last accepted shake. Shakes within 0.5 s of it are ignored.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Delay between shell sprite frames in ShellSpin*. SlowMo sets it to 0.016 or 0.01.
	/// </summary>
	public float animationFrameTime;
	
	/// <summary>
	/// On pause, sets a two-minute (120000 ms) session continuation window in the Flurry analytics
	/// plugin and ends the session. On resume, starts a new one.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
		bool isTrue=true;
		if(paused==isTrue)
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
	/// Finds GUI objects by hierarchy path and loads menu textures from Resources. A missing object
	/// leaves its field null, and the `.guiTexture` accesses later in Start and Update would then
	/// throw.
	/// </summary>
	public void Awake()
	{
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
		var accessoriesTabControl=GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		var settingsTabControl=GameObject.Find("GUIControl/GUIControl-SettingsTab");
		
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
	/// Sets the initial state. It reads mainCamera and cameraControlScript, so Main must already
	/// have assigned cameraControlScript.
	/// </summary>
	public void Start()
	{
		Screen.orientation=ScreenOrientation.LandscapeLeft;
		// Captured before any camera motion. Update, ReturnCamera and ToggleOtherSide all place
		// the camera relative to this home position.
		originalCameraPosition=mainCamera.transform.position;
		slowMoGUI.guiTexture.texture=fastMo2DTexture;
		
		ammo=47;
		unlimitedAmmo=false;
		userSliding=false;
		triggerSliding=false;
		triggerPulledBack=false;
		// Rest positions are read after a delay. Until then slideReturnPosition is 0 and
		// ammoTransform is unset.
		StartCoroutine(cacheReturnPosition());
		cameraTransform=mainCamera.transform;
		
		isSettingsMenu=false;
		settingsMenuGUI.guiTexture.enabled=false;
		slowMoGUI.guiTexture.enabled=false;
		unlimitedAmmoGUI.guiTexture.enabled=false;
		thumbstickControlGUI.guiTexture.enabled=false;
		
		//reset control settings to previousSettings//
		float thumbstickDirection=PlayerPrefs.GetFloat("thumbstickDirection");
		if(thumbstickDirection==-1)
		{
			cameraControlScript.thumbstickDirection=-1;
			thumbstickControlGUI.guiTexture.texture=invertedControlTexture;
			regularThumbstick=false;
		}
		else
		{
			cameraControlScript.thumbstickDirection=1;
			thumbstickControlGUI.guiTexture.texture=regularControlTexture;			
			regularThumbstick=true;
		}
		
		// Time.timeScale persists across scene loads, so it is reset here along with slowMoFactor
		// to begin at normal speed.
		Time.timeScale=1;
		slowMoFactor=1;
	}
	
	/// <summary>
	/// Waits 0.2 s of scaled time, then caches the slide's rest x, the magazine transform and its
	/// seated height, the spawn pose for a new magazine, and the ground collider position.
	/// SlideTouch and Update measure against all of these.
	/// </summary>
	public IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(.2f);
		slideReturnPosition=slide.transform.position.x;
		
		ammoTransform=clipFull.transform;
		// Reparents the magazine collider under the full clip so the collider follows the magazine
		// while it is dragged or falls.
		magazineCollider.transform.parent=ammoTransform;
		ammoCrateReturnPosition=ammoTransform.localPosition.y;
		newAmmoReturnPosition=new Vector3(-.685f,-1.44f,-.653f);
		groundColliderReturnPosition=groundCollider.transform.position;
	}
	
	public void FixedUpdate()
	{
		// Exponential smoothing with factor 0.1. A steady tilt is soon fully absorbed, so only
		// sudden changes remain after the subtraction below.
		myAccelerometer1=Input.acceleration.x*.1f+myAccelerometer1*0.9f;
		myAccelerometer2=Input.acceleration.y*.1f+myAccelerometer2*0.9f;
		myAccelerometer3=Input.acceleration.z*.1f+myAccelerometer3*0.9f;
			
		float valueX=Input.acceleration.x-myAccelerometer1;
		float valueY=Input.acceleration.y-myAccelerometer2;
		float valueZ=Input.acceleration.z-myAccelerometer3;
		// Magnitude of the jolt. Example: with the filter near 0 and a sudden 2.5 reading on x,
		// valueX is about 2.5, which passes the 2.2 threshold. Holding the phone still, or tilting
		// it slowly, stays near 0.
		float totalAcceleration=Mathf.Sqrt((valueX*valueX)+(valueY*valueY)+(valueZ*valueZ));
					
  			
			
			if(totalAcceleration>=2.2f)
			{
				// Debounce: a shake within half a second of the last accepted one does nothing,
				// and lastTime is not updated.
				if(Time.time<=lastTime+.5f)
				{

				}
				else
				{
					
						
						// The two branches exclude each other. With a bump pending, a shake seats
						// the magazine; otherwise it fires, provided no shot or busy action is in
						// progress.
						if(!needsBump&&!isFiring&&!isBusy)
						{
							FireFromButton();
						}
						if(needsBump)
						{
							needsBump=false;
							StartCoroutine(Bump());
						}
						
					lastTime=Time.time;
				}
			}
			else
			{
			
			}
	}
	
	/// <summary>
	/// Runs the per-frame work in order: easing the camera, handling back and menu keys, dropping
	/// loose magazines, catching the slide lock, and dispatching press, release and hold input.
	/// </summary>
	public void Update()
	{
		// Not zoomed. The camera eases toward home plus the side and height offsets. The
		// 25×deltaTime factor moves it about 42% of the remaining gap per frame at 60 fps, and
		// dividing by slowMoFactor restores that rate when deltaTime shrinks at timeScale 0.25.
		if(!zoomedIn&&!zoomedOut)
		{
			// This easing is skipped while the silencer or knife is active; those modes move the
			// camera through ReturnCamera and the camera control instead.
			if(mainCamera.transform.position!=originalCameraPosition+new Vector3(0,0,viewDifferentOffset)&&!silenced&&!knifeActive)
				cameraTransform.position=Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(0,viewHeightJumpOffset,viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
		}
		else if(!zoomedIn)
		{
			if(mainCamera.transform.position!=originalCameraPosition+new Vector3(.23f,0,viewDifferentOffset))
				cameraTransform.position=Vector3.Lerp(cameraTransform.position,originalCameraPosition+new Vector3(.23f,viewHeightJumpOffset,viewDifferentOffset),Time.deltaTime*25/slowMoFactor);
		}
		else
		{
			if(mainCamera.transform.position.z!=originalCameraPosition.z+viewDifferentOffset)
			{
				float zPosition=Mathf.Lerp(cameraTransform.position.z,originalCameraPosition.z+viewDifferentOffset,Time.deltaTime*25/slowMoFactor);
				Vector3 cameraPosition=cameraTransform.position;
				cameraPosition.z=zPosition;
				cameraTransform.position=cameraPosition;
			}
		}
		// Escape is also the Android back key. Time scale and fixed step are reset before leaving
		// because both persist across loads. The destination name is stored under "LoadLevel"
		// before the "Loading" scene is loaded. firstTouch is set only on the first release, so
		// input before that is ignored.
		if(Input.GetKeyUp(KeyCode.Escape)&&firstTouch)
		{
			Time.timeScale=1;
			Time.fixedDeltaTime=.033f;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}	
		if(Input.GetKeyUp(KeyCode.Menu)&&firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		// A detached magazine that is still on screen and not being held falls with growing speed.
		// Each frame it drops 0.05 plus ammoAcceleration, and ammoAcceleration grows by 0.01. From
		// a height of 0 it passes -7 after 34 frames. gettingNewAmmo blocks firing until
		// GetNewAmmo clears it.
		if(!ammoAttached&&ammoOnscreen)
		{
			if(!ammoControlTouched&&canDrop)
			{
				gettingNewAmmo=true;
				Vector3 ammoLocalPosition=ammoTransform.localPosition;
				ammoLocalPosition.y=ammoLocalPosition.y-(.05f+ammoAcceleration);
				ammoTransform.localPosition=ammoLocalPosition;
				ammoAcceleration=ammoAcceleration+.01f;
			}
			else
			{
			}
			
			// Off screen: the clip's Rigidbody is removed, a replacement is requested, and the
			// fall speed is reset for the next drop.
			if(ammoTransform.localPosition.y<-7)
			{
				Destroy(clipFull.GetComponent(typeof(Rigidbody)));
				ammoOnscreen=false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration=0;
			}
		}
		
		// A new magazine that was touched and then let go without seating falls faster
		// (acceleration step 0.015). Once it leaves the screen, another new one is requested.
		if(newAmmoOnScreen&&!ammoAttached)
		{
			if(!ammoControlTouched&&newAmmoTouchedOnce)
			{
				Vector3 ammoLocalPosition=ammoTransform.localPosition;
				ammoLocalPosition.y=ammoLocalPosition.y-(.05f+ammoAcceleration);
				ammoTransform.localPosition=ammoLocalPosition;
				ammoAcceleration=ammoAcceleration+.015f;
			}
			else
			{
			}
			
			if(ammoTransform.localPosition.y<-7)
			{
				newAmmoOnScreen=false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration=0;
				newAmmoTouchedOnce=false;
			}
		}
		
		// Slide dragged past -0.0505: it is held at -0.051, the locked-back point. The rest of
		// this block runs once per pull. While the latch is closed, the tutorial moves to step 2
		// with ammo left or step 4 with none.
		if(userSliding==true&&slideCalc<-.0505f)
		{
			if(hammerSoundHasTriggered==false)
			{
				Vector3 slidePosition=slide.transform.position;
				slidePosition.x=-.051f;
				slide.transform.position=slidePosition;
				audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered=true;
				if(!latchOpen)
				{
				if(ammo>0)
				{
					TutorialStep(2);
				}
				else
				{
					TutorialStep(4);
				}
				
				}
				
				// A round already chambered is thrown out as unspent. The release handler then
				// chambers the next round if ammo remains.
				if(chambered&&!isFiring)
				{
					StartCoroutine(EjectBullet());
				}
				
			}
		}
		else
		{
		}
		
		// Press. Positions are recorded and the checks run in a fixed order. In the settings menu,
		// CheckCloseSettings runs before CheckSettings: a tap that closes the menu leaves isBusy
		// set until the next frame, so the CheckSettings that follows cannot reopen it on the same
		// tap.
		if(Input.GetMouseButtonDown(0)&&firstTouch)
		{
			downX=(int)Input.mousePosition.x;
			downY=(int)Input.mousePosition.y;
			mousePos=Input.mousePosition;
			fingerPos=Input.mousePosition;
			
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
			else
			{
				if(isAccessoriesMenu)
				{
					// CheckSilencer and CheckKnife have empty bodies in this class, so in the
					// accessories panel only the close, settings and gun-selection checks act.
					CheckSilencer();
					CheckKnife();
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

		// Release. Incrementing triggerTapReference stops any pending auto-fire continuation, and
		// AutoFireHold opens the 0.11 s window that suppresses auto fire on a quick re-tap.
		if(Input.GetMouseButtonUp(0))
		{
			if(firstTouch)
			{
				triggerTapReference++;
				triggerHeldDown=false;
				StartCoroutine(AutoFireHold());
				upX=(int)Input.mousePosition.x;
				upY=(int)Input.mousePosition.y;
				
				GUIFireButton.guiTexture.texture=fireButtonInactiveGUI;
				
				if(!isSettingsMenu)
				{
					if(userSliding==true)
					{
						// Slide return volume grows with the pull distance, clamped at 0.08.
						// Example: slideCalc -0.04 gives volume 0.5; a full pull to -0.051 gives
						// about 0.64.
						float bulletForce=-(slideCalc);
						bulletForce=Mathf.Clamp(bulletForce,0,.08f);
						bulletForce=bulletForce/.08f;
						userSliding=false;
						audio.PlayOneShot(letGo,bulletForce);
						topLock=false;
						topLockOffset=0;
						// A round is chambered only if the slide reached the lock point. Each
						// charge uses one round from ammo.
						if(hammerSoundHasTriggered==true)
						{
							if(ammo==0)
							{
								chambered=false;
								
							}
							if(ammo>0)
							{
								chambered=true;
								ammo-=1;
								UpdateClip();
								
								TutorialStep(3);
							}
						}
						hammerSoundHasTriggered=false;
						slideSoundPlayed=false;
						
						slideOffsetCalc=false;
						Vector3 slidePosition=slide.transform.position;
						slidePosition.x=slideReturnPosition;
						slide.transform.position=slidePosition;
					}
					
					triggerOffsetCalc=false;
					
					triggerPulledBack=false;
					// Turns the colliders back on, since a magazine drag disabled the other
					// colliders and a slide drag disabled the magazine collider.
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active=true;
					// After a magazine drag, a magazine that is still attached snaps back to its
					// seated height, and the collider shrinks back from the enlarged drag size.
					if(ammoControlTouched)
					{
						if(ammoAttached)
						{
							Vector3 ammoLocalPosition=ammoTransform.localPosition;
							ammoLocalPosition.y=ammoCrateReturnPosition;
							ammoTransform.localPosition=ammoLocalPosition;
						}
						magazineBoxCollider.size=new Vector3(.3f,.05f,.025f);
					}
					ammoControlTouched=false;
				}
			}
			else
			{
				// The first release only enables input, so the touch that started the scene does
				// not act as a press.
				firstTouch=true;
			}
		}
		
		// While the button is held and the settings menu is closed, a new SlideTouch starts every
		// frame. Each one raycasts once. The bipod branch yields, so several can overlap;
		// movingBipod keeps more than one animation from starting.
		if(Input.GetMouseButton(0)&&firstTouch)
		{
			mouseX=(int)Input.mousePosition.x;
			mouseY=(int)Input.mousePosition.y;
			
			if(!isSettingsMenu)
			{
				StartCoroutine(SlideTouch());
			}
		}
	}
	
	/// <summary>
	/// Starts a zoom toggle unless one is already animating.
	/// </summary>
	public virtual void CheckZoom()
	{
		
		if(GUIZoomButton.guiTexture.HitTest(fingerPos)==true&&zooming==false)
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Leaves for gun selection with the same reset and level hand-off as the back key.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)==true)
		{
			Time.fixedDeltaTime=.033f;
			Time.timeScale=1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Toggles zoom by stepping the field of view over about 9 waits of 0.016×slowMoFactor each.
	/// zooming stays true until the last step, so CheckZoom cannot start an overlapping toggle.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if(zoomedIn==true)
		{
			zooming=true;
			zoomedIn=false;
			cameraControlScript.zoomedIn=false;
			if(!silenced&&!knifeActive)
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI()); 
			else
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI()); 
			
			GUIZoomButton.guiTexture.texture=zoomButtonInactiveGUI;
			// Zoom out: FOV 9 to 17 in steps of 1, then a final 18.25.
			for(float i=9;i<18;i+=1)
			{
				mainCamera.fieldOfView=i;
				yield return new WaitForSeconds(.016f*slowMoFactor);
			}
			mainCamera.fieldOfView=18.25f;
			zooming=false;
		}
		else
		{
			zooming=true;
			zoomedIn=true;
			cameraControlScript.zoomedIn=true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture=zoomButtonActiveGUI;
			
			// The tutorial is turned off on zoom in. ToggleTutorialObjects switches it off because
			// it is currently on.
			if(isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			
			// Zoom in: FOV 18.2 down to 10.2 in steps of 1, then a final 9.175.
			for(float i=18.2f;i>10;i-=1)
			{
				mainCamera.fieldOfView=i;
				yield return new WaitForSeconds(.016f*slowMoFactor);
			}
			mainCamera.fieldOfView=9.175f;
			zooming=false;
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
	/// Toggles slow motion across this script, the camera control and the muzzle animation. In slow
	/// motion, timeScale 0.25 with fixedDeltaTime 0.016 gives about 0.25/0.016 ≈ 15.6 physics steps
	/// per real second, against about 30 at normal speed with 0.033.
	/// </summary>
	public virtual void SlowMo()
	{
		if(isSlowMo==true)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo=false;
			newMuzzleAnimationScript.isSlowMo=false;
			cameraControlScript.moveTouchPad.slowMoFactor=1;
			slowMoGUI.guiTexture.texture=fastMo2DTexture;
			audio.pitch=1;
			Time.timeScale=1;
			slowMoFactor=1;
			cameraControlScript.speed=1;
			animationFrameTime=.016f;
			Time.fixedDeltaTime=.033f;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSlowMo=true;
			newMuzzleAnimationScript.isSlowMo=true;
			cameraControlScript.moveTouchPad.slowMoFactor=.25f;
			slowMoGUI.guiTexture.texture=slowMo2DTexture;
			Time.timeScale=.25f;
			slowMoFactor=.25f;
			audio.pitch=.75f;
			cameraControlScript.speed=2;
			animationFrameTime=.01f;
			Time.fixedDeltaTime=.016f;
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
	/// Turning unlimited ammo on refills to 47 at once. UpdateClip then keeps refilling whenever
	/// the count reaches 1.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if(unlimitedAmmo==true)
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo=false;
			unlimitedAmmoGUI.guiTexture.texture=limitedAmmoTexture;
			
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo=true;
			unlimitedAmmoGUI.guiTexture.texture=unlimitedAmmoTexture;
			ammo=47;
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
	/// Flips the thumbstick direction and saves it to PlayerPrefs, where Start reads it on the next
	/// load.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if(regularThumbstick==true)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick=false;
			PlayerPrefs.SetFloat("thumbstickDirection",-1);
			cameraControlScript.thumbstickDirection=-1;
			thumbstickControlGUI.guiTexture.texture=invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick=true;
			PlayerPrefs.SetFloat("thumbstickDirection",1);
			cameraControlScript.thumbstickDirection=1;
			thumbstickControlGUI.guiTexture.texture=regularControlTexture;
		}
	}
	
	public virtual void CheckAccessories()
	{
		
	}
	
	/// <summary>
	/// Switches the settings panel to the accessories panel by hiding the settings toggles and
	/// showing the accessories GUI. From then on, presses route to the accessories checks in
	/// Update.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu=true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled=false;
		slowMoGUI.guiTexture.enabled=false;
		unlimitedAmmoGUI.guiTexture.enabled=false;
		thumbstickControlGUI.guiTexture.enabled=false;
		accessoriesMenuGUI.guiTexture.enabled=true;
		knifeAttachedGUI.guiTexture.enabled=true;
	}
	
	public virtual void CheckSilencer()
	{
		
	}
	
	/// <summary>
	/// Toggles the silencer and also turns the knife object on or off. On detach in unzoomed view,
	/// the touch-pad GUI hides and ReturnCamera eases the camera home, since Update's normal easing
	/// skips the camera while silenced.
	/// </summary>
	public virtual void ToggleSilencer()
	{
		if(silenced)
		{
			silenced=false;
			cameraControlScript.silenced=false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture=silencerDetachedTexture;
			knife.active=false;
			if(!zoomedIn&&!zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
		}
		else
		{
			silenced=true;
			cameraControlScript.silenced=true;
			audio.PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture=silencerAttachedTexture;
			knife.active=true;
			if(!zoomedIn&&!zoomedOut)
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		}
	}
	
	public virtual void CheckKnife()
	{
		
	}
	
	/// <summary>
	/// Mirrors ToggleSilencer for the knife flag and uses the same attached and detached textures
	/// on its own GUI.
	/// </summary>
	public virtual void ToggleKnife()
	{
		if(knifeActive)
		{
			knifeActive=false;
			cameraControlScript.knifeActive=false;
			audio.PlayOneShot(menuSound1);
			knifeAttachedGUI.guiTexture.texture=silencerDetachedTexture;
			knife.active=false;
			if(!zoomedIn&&!zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
		}
		else
		{
			knifeActive=true;
			cameraControlScript.knifeActive=true;
			audio.PlayOneShot(menuSound2);
			knifeAttachedGUI.guiTexture.texture=silencerAttachedTexture;
			knife.active=true;
			if(!zoomedIn&&!zoomedOut)
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		}
	}
	
	/// <summary>
	/// Eases the camera toward its home position over 31 steps, one per 0.016×slowMoFactor wait.
	/// The lerp factor here is not divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		for(int i=1;i<32;i++)
		{
			cameraTransform.position=Vector3.Lerp(cameraTransform.position,originalCameraPosition,Time.deltaTime*25);
			yield return new WaitForSeconds(.016f*slowMoFactor);
		}
	}
	
	public virtual void CheckOtherSide()
	{
		if(otherSideGUI.guiTexture.HitTest(fingerPos)==true)
		{
			if(!movingToOtherSide)
			{
				StartCoroutine(ToggleOtherSide());
			}
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Moves the camera to the other side in two stages. First it sets intermediate offsets (z
	/// 1.72, lift 0.175) that Update eases toward. After 0.25×slowMoFactor it swaps the visible
	/// renderers, turns the camera 180° (or back to 0), and sets the final z offset of 3.4 or 0.
	/// movingToOtherSide blocks re-entry until 0.2 s after that.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide=true;
		
		if(viewNormal==true)
		{
			viewNormal=false;
			viewDifferentOffset=1.72f;
			viewHeightJumpOffset=.175f;
			yield return new WaitForSeconds(.25f*slowMoFactor);
			gunFront.renderer.enabled=false;
			magazine.renderer.enabled=false;
			magazineOS.renderer.enabled=true;
			slide.renderer.enabled=false;
			slideOS.renderer.enabled=true;
			if(bipodFolded)
			{
				bipodUp.renderer.enabled=false;
				bipodUpOS.renderer.enabled=true;
			}
			gunBack.renderer.enabled=true;
			slide.renderer.enabled=false;
			// TutorialStep is reapplied because its overlay positions and arrow directions depend
			// on viewNormal.
			if(isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			
			Vector3 cameraAngles=mainCamera.transform.localEulerAngles;
			cameraAngles.y=180;
			mainCamera.transform.localEulerAngles=cameraAngles;
			viewDifferentOffset=3.4f;
			viewHeightJumpOffset=0;
			yield return new WaitForSeconds(.2f);
			movingToOtherSide=false;
		}
		else
		{
			viewNormal=true;
			viewDifferentOffset=1.72f;
			viewHeightJumpOffset=.175f;
			yield return new WaitForSeconds(.25f*slowMoFactor);
			gunFront.renderer.enabled=true;
			gunBack.renderer.enabled=false;
			slide.renderer.enabled=true;
			magazine.renderer.enabled=true;
			magazineOS.renderer.enabled=false;
			slide.renderer.enabled=true;
			slideOS.renderer.enabled=false;
			if(bipodFolded)
			{
				bipodUpOS.renderer.enabled=false;
				bipodUp.renderer.enabled=true;
			}
			if(isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			
			Vector3 cameraAngles=mainCamera.transform.localEulerAngles;
			cameraAngles.y=0;
			mainCamera.transform.localEulerAngles=cameraAngles;
			viewDifferentOffset=0;
			viewHeightJumpOffset=0;
			yield return new WaitForSeconds(.2f);
			movingToOtherSide=false;
		}
	}
	
	public virtual void CheckSettings()
	{
		if(GUISettingsButton.guiTexture.HitTest(fingerPos)==true)
		{
			if(isSettingsMenu==false)
			{
				if(!isBusy)
				{
					StartCoroutine(ToggleSettings());
				}
			}
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Opens or closes the settings menu. isBusy stays set until the next frame, which blocks
	/// firing and a second toggle from the same press. Opening also hides the other-side button and
	/// turns the tutorial off.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy=true;
		if(isSettingsMenu==true)
		{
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
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu=true;
			GUISettingsButton.guiTexture.texture=settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled=true;
			slowMoGUI.guiTexture.enabled=true;
			unlimitedAmmoGUI.guiTexture.enabled=true;
			thumbstickControlGUI.guiTexture.enabled=true;
			otherSideGUI.guiTexture.enabled=false;
			topMenuGUI.guiTexture.enabled=true;
			if(isTutorialOn)
			{
				ToggleTutorialObjects();
			}
		}
		yield return null;
		isBusy=false;
	}
	
	public virtual void CheckCloseSettings()
	{
		// Closes on any tap outside the settings panel (except on the gun-select control), or on
		// the close control. Example: with the menu open, a tap on empty screen closes it, but a
		// tap on the gun-select control does not.
		if((settingsMenuGUI.guiTexture.HitTest(fingerPos)==false&&isSettingsMenu==true&&GUIControlSelectGun.guiTexture.HitTest(fingerPos)==false)||GUIControlCloseMenu.guiTexture.HitTest(fingerPos)==true)
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	public virtual void CheckTutorial()
	{
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion, then undoes zoom or the silenced
	/// zoomed-out view, so overlays line up with the default camera, then shows the current step.
	/// Turning it off hides the text and arrow at once and fades the trigger and slide hints.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if(!isTutorialOn)
		{
			if(isSlowMo)
			{
				SlowMo();
			}
			GUITutorialButton.guiTexture.texture=tutorialButtonActiveGUI;
			isTutorialOn=true;
			tutorialText.guiTexture.enabled=true;
			if(!silenced)
			{
				if(zoomedIn)
				{
					StartCoroutine(Zoom());
				}
			}
			else
			{
				if(zoomedOut)
				{
					ToggleSilencer();
				}
				else if(zoomedIn)
				{
					StartCoroutine(Zoom());
				}
			}
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn=false;
			tutorialText.guiTexture.enabled=false;
			TutorialArrow.guiTexture.enabled=false;
			GUITutorialButton.guiTexture.texture=tutorialButtonInactiveGUI;
			if(TutorialTrigger.guiTexture.enabled)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			if(TutorialSlide.guiTexture.enabled)
			{
				StartCoroutine(FadeOut(TutorialSlide));
			}
		}
	}
	
	//animates tutorial arrow
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled=true;
		Transform arrowTransform=TutorialArrow.transform;
		if(tutorialStep==1)
		{
			arrowAnimating=true;
			while(tutorialStep==1&&isTutorialOn)
			{
				Vector3 arrowPosition=arrowTransform.position;
				arrowPosition.x=Mathf.Lerp(arrowTransform.position.x,arrowDestination,Time.deltaTime*4/slowMoFactor);
				arrowTransform.position=arrowPosition;
				yield return new WaitForSeconds(.016f);
			}
			arrowAnimating=false;
		}
		if(tutorialStep==6)
		{
			arrowAnimating=true;
			while(tutorialStep==6&&isTutorialOn)
			{
				Vector3 arrowPosition=arrowTransform.position;
				arrowPosition.x=Mathf.Lerp(arrowTransform.position.x,arrowDestination,Time.deltaTime*4/slowMoFactor);
				arrowTransform.position=arrowPosition;
				yield return new WaitForSeconds(.016f);
			}
			arrowAnimating=false;
		}
		if(tutorialStep==8)
		{
			arrowAnimating=true;
			while(tutorialStep==8&&isTutorialOn)
			{
				Vector3 arrowPosition=arrowTransform.position;
				arrowPosition.x=Mathf.Lerp(arrowTransform.position.x,arrowDestination,Time.deltaTime*4/slowMoFactor);
				arrowTransform.position=arrowPosition;
				yield return new WaitForSeconds(.016f);
			}
			arrowAnimating=false;
		}
	}
	
	//animates vertical arrow
	public virtual IEnumerator AnimateArrowVertical()
	{
		TutorialArrowVertical.guiTexture.enabled=true;
		Transform arrowTransform=TutorialArrowVertical.transform;
		if(tutorialStep==5)
		{
			arrowAnimatingVertical=true;
			while(tutorialStep==5&&isTutorialOn)
			{
				Vector3 arrowPosition=arrowTransform.position;
				arrowPosition.y=Mathf.Lerp(arrowTransform.position.y,arrowDestinationVertical,Time.deltaTime*4/slowMoFactor);
				arrowTransform.position=arrowPosition;
				yield return new WaitForSeconds(.016f);
			}
			arrowAnimatingVertical=false;
		}
		if(tutorialStep==9)
		{
			arrowAnimatingVertical=true;
			while(tutorialStep==9&&isTutorialOn)
			{
				Vector3 arrowPosition=arrowTransform.position;
				arrowPosition.y=Mathf.Lerp(arrowTransform.position.y,arrowDestinationVertical,Time.deltaTime*4/slowMoFactor);
				arrowTransform.position=arrowPosition;
				yield return new WaitForSeconds(.016f);
			}
			arrowAnimatingVertical=false;
		}
	}
	
	/// <summary>
	/// On a fire-button press, the tap reference is copied for auto fire (unless inside the re-tap
	/// window), the button is highlighted, and one shot is fired if nothing is in progress.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if(GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if(!autoFireHold)
			{
				currentTapReference=triggerTapReference;
			}
			
			triggerHeldDown=true;
			GUIFireButton.guiTexture.texture=fireButtonActiveGUI;

			if(!isBusy&&!isFiring)
			{
				FireFromButton();
			}
		}
	}
	
	/// <summary>
	/// Opens the 0.11 s window after a release during which a new press does not refresh
	/// currentTapReference.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold=true;
		yield return new WaitForSeconds(.11f);
		autoFireHold=false;
	}
	
	/// <summary>
	/// Fires one shot unless busy, fetching a magazine or barrel, or with the latch open. FireGun
	/// runs before the count changes. Example: chambered with ammo 1, the shot leaves ammo 0 and
	/// still chambered; the next shot fires and clears chambered; the press after that only clicks.
	/// </summary>
	public virtual void FireFromButton()
	{
		if(!isBusy&&!gettingNewAmmo&&!gettingNewBarrel&&!latchOpen)
		{
			if(chambered)
			{
				FireGun();
				StartCoroutine(ConstantFireTimer());
				
				if(ammo==0)
				{
					chambered=false;
					
				}
				if(ammo>0)
				{
					ammo-=1;
					UpdateClip();
				}
				if(unlimitedAmmo&&needsBump)
				{
					chambered=false;
				}
				StartCoroutine(triggerHold());
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	
	
	/// <summary>
	/// Sustained fire: 0.1 s of scaled time after each shot, fires again if the finger has not been
	/// lifted since the press. That is 10 shots per second at normal speed and 2.5 per real second
	/// in slow motion.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(.1f);
		if(triggerTapReference==currentTapReference)
		{
			CheckAutoFire();
		}
	}
	
	/// <summary>
	/// Same shot logic as FireFromButton, gated on the button still being held. It does not call
	/// triggerHold, so sustained shots do not extend isFiring.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if(triggerHeldDown)
		{
			if(chambered)
			{
				FireGun();
				StartCoroutine(ConstantFireTimer());
				
				if(ammo==0)
				{
					chambered=false;
				}
				if(ammo>0)
				{
					ammo-=1;
					UpdateClip();
				}
				if(unlimitedAmmo&&needsBump)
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
	/// A tap on the ammo counter either seats a pending bump or starts a full reload. A reload does
	/// not start while a new barrel is being fetched.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if(clipIndicator.guiTexture.HitTest(mousePos))
		{
			if(!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				if(!gettingNewBarrel)
				{
					StartCoroutine(Reload());
				}
			}
			else
			{
				needsBump=false;
				StartCoroutine(Bump());
			}
		}
	}
	
	/// <summary>
	/// Ignored while busy or firing. ammo is zeroed at once and isBusy is held during the
	/// animation. With no new magazine on screen, it plays ClipOut, steps the magazine frames
	/// 0.033×slowMoFactor apart on the visible side, waits 0.95 s and plays ClipIn. Otherwise it
	/// seats the waiting magazine directly.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if(!isBusy&&!isFiring)
		{
			ammo=0;
			isBusy=true;
			if(!newAmmoOnScreen)
			{
				gunBody.animation.Rewind("ClipOut");
				gunBody.animation.Play("ClipOut");
				if(viewNormal==true)
				{
					magazine.renderer.enabled=false;
					magazine10.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine10.renderer.enabled=false;
					magazine20.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine20.renderer.enabled=false;
					magazine30.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine30.renderer.enabled=false;
					magazine40.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine40.renderer.enabled=false;
					magazine50.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine50.renderer.enabled=false;
					magazine60.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine60.renderer.enabled=false;
					magazine70.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine60.renderer.enabled=false;
					magazine70.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine70.renderer.enabled=false;
					magazine85.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine85.renderer.enabled=false;
					magazine100.renderer.enabled=true;
				}
				else
				{
					magazineOS.renderer.enabled=false;
					magazine10OS.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine10OS.renderer.enabled=false;
					magazine20OS.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine20OS.renderer.enabled=false;
					magazine30OS.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine30OS.renderer.enabled=false;
					magazine40OS.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine40OS.renderer.enabled=false;
					magazine50OS.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine50OS.renderer.enabled=false;
					magazine60OS.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine60OS.renderer.enabled=false;
					magazine70OS.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine60OS.renderer.enabled=false;
					magazine70OS.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine70OS.renderer.enabled=false;
					magazine85OS.renderer.enabled=true;
					yield return new WaitForSeconds(.033f*slowMoFactor);
					magazine85OS.renderer.enabled=false;
					magazine100OS.renderer.enabled=true;
				}
				// This 0.95 s wait is not scaled by slowMoFactor, so in slow motion it lasts 3.8
				// real seconds.
				audio.PlayOneShot(reload1);
				yield return new WaitForSeconds(.95f);
				if(viewNormal==true)
				{
					magazine100.renderer.enabled=false;
					magazine.renderer.enabled=true;
				}
				else
				{
					magazine100OS.renderer.enabled=false;
					magazineOS.renderer.enabled=true;
				}
				gunBody.animation.Rewind("ClipIn");
				gunBody.animation.Play("ClipIn");
			}
			else
			{
				gunBody.animation.Rewind("InsertClip");
				gunBody.animation.Play("InsertClip");
				ammoAttached=true;
				ammoOnscreen=true;
				newAmmoOnScreen=false;
				ammoNeedsGuiding=false;
				newAmmoTouchedOnce=false;
			}
			
			audio.PlayOneShot(reload2);
			clipFull.active=true;
			isBusy=false;
			// Always ends full. The tutorial goes to step 2 if the slide is still locked back in
			// this pull, otherwise to step 1.
			ammo=47;
			UpdateClip();
			if(hammerSoundHasTriggered)
			{
				TutorialStep(2);
			}
			else
			{
				TutorialStep(1);
			}
		}
		else
		{
		}
	}
	
	/// <summary>
	/// After a magazine leaves the screen, shows the counter, waits 1 s, plays ClipAppear, waits
	/// another 0.5 s, then marks a new magazine on screen and clears gettingNewAmmo so firing is
	/// allowed again.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		reloading=true;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.enabled=true;
		yield return new WaitForSeconds(1);
		gunBody.animation.Play("ClipAppear");
		yield return new WaitForSeconds(.5f);
		newAmmoOnScreen=true;
		ammoNeedsGuiding=true;
		gettingNewAmmo=false;
		if(!latchOpen)
		{
			TutorialStep(4);
		}
		reloading=false;
	}
	
	/// <summary>
	/// Refills and seats the magazine without the drag step: ammo goes to 47 at once, and the
	/// attached flags follow after the 0.3 s Bump animation.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo=47;
		UpdateClip();
		audio.PlayOneShot(reload3);
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
		yield return new WaitForSeconds(.3f);
		ammoAttached=true;
		ammoOnscreen=true;
		newAmmoOnScreen=false;
		ammoNeedsGuiding=false;
		newAmmoTouchedOnce=false;
	}
	
	/// <summary>
	/// Raycasts 5 units from Camera.main through the pointer. A TriggerControl hit fires with the
	/// same gating and count rules as FireFromButton and also starts auto fire.
	/// </summary>
	public virtual void CheckColliders()
	{
		if(!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast(ray,out hit,5))
			{
				Transform transform=hit.transform as Transform;
				if(hit.collider.name=="TriggerControl")
				{
					triggerHeldDown=true;
					cameraControlScript.SetNavigate(false);
					if(!autoFireHold)
					{
						currentTapReference=triggerTapReference;
					}
					
					if(!isBusy&&!gettingNewAmmo&&!gettingNewBarrel&&!latchOpen)
					{
						if(chambered)
						{
							FireGun();
							StartCoroutine(ConstantFireTimer());
			
							if(ammo==0)
							{
								chambered=false;
							
							}
							if(ammo>0)
							{
								ammo-=1;
								UpdateClip();
							}
							if(unlimitedAmmo&&needsBump)
							{
								chambered=false;
							}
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
	
	/// <summary>
	/// The tutorial goes to step 4 when this shot is fired with ammo already at 0, because callers
	/// decrement after firing. The Fire animation plays with the bipod folded and SteadyFire with
	/// it down.
	/// </summary>
	public virtual void FireGun()
	{
		if(isTutorialOn)
		{
			if(!firstBulletFired)
			{
			firstBulletFired=false;
			StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
		if(ammo==0)
		{
			TutorialStep(4);
		}
		if(bipodFolded)
		{
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
		}
		else
		{
			gunBody.animation.Rewind("SteadyFire");
			gunBody.animation.Play("SteadyFire");
		}
		StartCoroutine(EjectShell());
		Flash();
	}
	
	
	/// <summary>
	/// Spawns one of three spent-shell prefabs (Random.Range with ints excludes 3, so 0 to 2),
	/// pushes it down its local up axis with a small random sideways force (doubled in slow
	/// motion), and spins it with an integer torque from -2 to 1. After 0.3 s it plays a shell
	/// sound.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell=null;
		
		int randomShellInt=Random.Range(0,3);
		switch (randomShellInt)
		{
			case 0:
			ejectedShell=Instantiate(physicsShellPrefab,shellEjectParent.position,shellEjectParent.rotation)as GameObject;
			break;
		
			case 1:
			ejectedShell=Instantiate(physicsShellPrefab2,shellEjectParent.position,shellEjectParent.rotation)as GameObject;
			break;
		
			case 2:
			ejectedShell=Instantiate(physicsShellPrefab3,shellEjectParent.position,shellEjectParent.rotation)as GameObject;
			break;
		}
		if(!isSlowMo)
		{
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.up)*-.125f+new Vector3(Random.Range(-.04f,.04f),0,0));
		}
		else
		{
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.up)*-.25f+new Vector3(Random.Range(-.08f,.08f),0,0));
		}
		float randomSpin=Random.Range(-2,2);
		ejectedShell.rigidbody.AddRelativeTorque(new Vector3(0,0,randomSpin));
		yield return new WaitForSeconds(.3f);
		// Round-robin over the shellSoundMaker pool, so a new sound does not cut off one still
		// playing. Example: with 3 sources the index goes 0, 1, 2, 0.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
    	if(shellSoundEmitter==shellSoundMaker.Length)
    	{
      		shellSoundEmitter=0;
    	}
	}
	
	/// <summary>
	/// Steps a sprite sheet 0.0625 wide per column: columns 1 to 15, each with four rows 1/32
	/// apart, for 60 frames animationFrameTime apart.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(.02f);
		for(float i=1;i<16;i++)
		{
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2( (.0625f*i), 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2( (.0625f*i),-0.03125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2( (.0625f*i),-0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2( (.0625f*i),-0.09375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	/// <summary>
	/// Faster version: 31 column steps of 0.0625 with two rows each.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		yield return new WaitForSeconds(.02f);
		for(float i=1;i<32;i++)
		{
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2( (.0625f*i), 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2( (.0625f*i),-0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	/// <summary>
	/// Maps the ammo count to its counter texture. Values outside 0 to 47 leave the texture
	/// unchanged.
	/// </summary>
	public virtual void UpdateClip()
	{
		switch (ammo)
		{
			case 0:
			clipIndicator.guiTexture.texture=ammo0;
			break;
			
			// With unlimited ammo, reaching 1 refills to 47 while still showing the "1" texture.
			// Example: ammo 2, fire → 1 → refilled to 47, so the next shot shows 46 and the count
			// never reaches 0.
			case 1:
			clipIndicator.guiTexture.texture=ammo1;
			if(unlimitedAmmo)
			{
				ammo=47;
			}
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
			
			case 7:
			clipIndicator.guiTexture.texture=ammo7;
			break;
			
			case 8:
			clipIndicator.guiTexture.texture=ammo8;
			break;
			
			case 9:
			clipIndicator.guiTexture.texture=ammo9;
			break;
			
			case 10:
			clipIndicator.guiTexture.texture=ammo10;
			break;
			
			case 11:
			clipIndicator.guiTexture.texture=ammo11;
			break;
			
			case 12:
			clipIndicator.guiTexture.texture=ammo12;
			break;
			
			case 13:
			clipIndicator.guiTexture.texture=ammo13;
			break;
			
			case 14:
			clipIndicator.guiTexture.texture=ammo14;
			break;
			
			case 15:
			clipIndicator.guiTexture.texture=ammo15;
			break;
			
			case 16:
			clipIndicator.guiTexture.texture=ammo16;
			break;
			
			case 17:
			clipIndicator.guiTexture.texture=ammo17;
			break;
			
			case 18:
			clipIndicator.guiTexture.texture=ammo18;
			break;
			
			case 19:
			clipIndicator.guiTexture.texture=ammo19;
			break;
			
			case 20:
			clipIndicator.guiTexture.texture=ammo20;
			break;
			
			case 21:
			clipIndicator.guiTexture.texture=ammo21;
			break;
			
			case 22:
			clipIndicator.guiTexture.texture=ammo22;
			break;
			
			case 23:
			clipIndicator.guiTexture.texture=ammo23;
			break;
			
			case 24:
			clipIndicator.guiTexture.texture=ammo24;
			break;
			
			case 25:
			clipIndicator.guiTexture.texture=ammo25;
			break;
			
			case 26:
			clipIndicator.guiTexture.texture=ammo26;
			break;
			
			case 27:
			clipIndicator.guiTexture.texture=ammo27;
			break;
			
			case 28:
			clipIndicator.guiTexture.texture=ammo28;
			break;
			
			case 29:
			clipIndicator.guiTexture.texture=ammo29;
			break;
			
			case 30:
			clipIndicator.guiTexture.texture=ammo30;
			break;
			
			case 31:
			clipIndicator.guiTexture.texture=ammo31;
			break;
			
			case 32:
			clipIndicator.guiTexture.texture=ammo32;
			break;
			
			case 33:
			clipIndicator.guiTexture.texture=ammo33;
			break;
			
			case 34:
			clipIndicator.guiTexture.texture=ammo34;
			break;
			
			case 35:
			clipIndicator.guiTexture.texture=ammo35;
			break;
			
			case 36:
			clipIndicator.guiTexture.texture=ammo36;
			break;
			
			case 37:
			clipIndicator.guiTexture.texture=ammo37;
			break;
			
			case 38:
			clipIndicator.guiTexture.texture=ammo38;
			break;
			
			case 39:
			clipIndicator.guiTexture.texture=ammo39;
			break;
			
			case 40:
			clipIndicator.guiTexture.texture=ammo40;
			break;
			
			case 41:
			clipIndicator.guiTexture.texture=ammo41;
			break;
			
			case 42:
			clipIndicator.guiTexture.texture=ammo42;
			break;
			
			case 43:
			clipIndicator.guiTexture.texture=ammo43;
			break;
			
			case 44:
			clipIndicator.guiTexture.texture=ammo44;
			break;
			
			case 45:
			clipIndicator.guiTexture.texture=ammo45;
			break;
			
			case 46:
			clipIndicator.guiTexture.texture=ammo46;
			break;
			
			case 47:
			clipIndicator.guiTexture.texture=ammo47;
			break;
		}
	}
	
	
	/// <summary>
	/// A silenced shot only plays the silenced clip. Otherwise the muzzle flash is shown and its
	/// animation restarted at frame 0, and the gunshot plays on the next AudioSource in the
	/// soundMaker pool, round-robin like the shell sounds.
	/// </summary>
	public virtual void Flash()
	{
		
		if(silenced)
		{
			audio.PlayOneShot(silencedGunShot);
		}
		else
		{
			newMuzzleFlash.active=true;
			newMuzzleAnimationScript.animationIndex=0;
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter++;
	    	if(soundEmitter==soundMaker.Length)
	    	{
	      		soundEmitter=0;
	    	}
		}
	}
	
	
	/// <summary>
	/// Same spawn and force as EjectShell but with unspent-round prefabs and no slow-motion
	/// variant. It plays shellFull through this object's own AudioSource after 0.3 s.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedShell=null;
		
		int randomShellInt=Random.Range(0,3);
		switch (randomShellInt)
		{
			case 0:
			ejectedShell=Instantiate(physicsUnspentPrefab4,shellEjectParent.position,shellEjectParent.rotation)as GameObject;
			break;
		
			case 1:
			ejectedShell=Instantiate(physicsUnspentPrefab5,shellEjectParent.position,shellEjectParent.rotation)as GameObject;
			break;
		
			case 2:
			ejectedShell=Instantiate(physicsUnspentPrefab6,shellEjectParent.position,shellEjectParent.rotation)as GameObject;
			break;
		}
		ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.up)*-.125f+new Vector3(Random.Range(-.04f,.04f),0,0));
		float randomSpin=Random.Range(-2,2);
		ejectedShell.rigidbody.AddRelativeTorque(new Vector3(0,0,randomSpin));
		yield return new WaitForSeconds(.3f);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Marks a shot in progress for 0.2 s of scaled time.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring=true;
		yield return new WaitForSeconds(.2f);
		isFiring=false;
	}
	
	
	
	public virtual void CheckSlide()
	{
	}
	
	public virtual void ToggleFilteredTexture()
	{
	}
	
	/// <summary>
	/// The fields below are serialized settings and pools. soundMaker and shellSoundMaker must each
	/// hold at least one AudioSource for Flash and EjectShell.
	/// </summary>
	public Vector3 swipeVector=Vector3.zero;
	public float deceleration=.8f,speed=5;
	
	public GameObject shell1,shell2,shell3,shell4,shell5,shell6,shell7,shell8;
	public GameObject bullet1,bullet2,bullet3,bullet4,bullet5,bullet6,bullet7,bullet8;
	
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter,shellSoundEmitter;
	
	/// <summary>
	/// Handles one frame of a held touch: a single 5-unit raycast, then whichever of the slide,
	/// bipod or magazine controls was hit. It may yield while the bipod animates or for half a
	/// second after a magazine seats.
	/// </summary>
	public virtual IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		
		if (Physics.Raycast (ray, out hit, 5)) {
			//SLIDE CODE
			if(hit.collider.name=="SlideControl")
			{
				cameraControlScript.SetNavigate(false);
				if(!slideOffsetCalc)
				{
					slideOffset=hit.point.x;
					slideOffsetCalc=true;
					magazineCollider.active=false;
				}
				
				
				// Example: slideReturnPosition 0.02, first hit x 0.30, current hit x 0.25 →
				// slideCalc = 0.02 + 0.25 − 0.30 = −0.03. The slide follows only while slideCalc
				// is strictly between −0.051 and the rest position; outside that range it stays
				// where it was last placed.
				slideCalc=slideReturnPosition+hit.point.x-slideOffset;
				
				if(!(slideCalc<=-.051f)&&!(slideCalc>=slideReturnPosition))
				{
					Vector3 slidePosition=slide.transform.position;
					slidePosition.x=slideCalc;
					slide.transform.position=slidePosition;
				}
				userSliding=true;
			}
				//BIPOD CODE
			if(hit.collider.name=="BipodControl"&&!zoomedIn)
			{
				if(!bipodTouched)
				{
				bipodTouchPosition=hit.point.x;
				bipodTouched=true;
				}
				
				// Positive bipodCalc (a drag along +x past 0.05) unfolds a folded bipod, and
				// negative past −0.05 folds it. The same logic is written out for each side, with
				// bipodUpOS or bipodUp as the folded renderer.
				bipodCalc=hit.point.x-bipodTouchPosition;
				
				if(viewNormal==false)
				{
					if(!(bipodCalc<=.05f)&&!movingBipod&&bipodFolded==true)
					{
						movingBipod=true;
						
						bipodUpOS.renderer.enabled=false;
						
						bipod60.renderer.enabled=true;
						yield return new WaitForSeconds(.033f);
						bipod60.renderer.enabled=false;
						bipod30.renderer.enabled=true;
						yield return new WaitForSeconds(.033f);
						bipod30.renderer.enabled=false;
						bipod.renderer.enabled=true;
						
						movingBipod=false;
						bipodFolded=false;
						
						groundCollider.transform.position=groundColliderReturnPosition;
					}
					if(!(bipodCalc>=-.05f)&&!movingBipod&&bipodFolded==false)
					{
						movingBipod=true;
						
						bipod.renderer.enabled=false;
						bipod30.renderer.enabled=true;
						yield return new WaitForSeconds(.033f);
						bipod30.renderer.enabled=false;
						bipod60.renderer.enabled=true;
						yield return new WaitForSeconds(.033f);
						bipod60.renderer.enabled=false;
						
						bipodUpOS.renderer.enabled=true;
						
						movingBipod=false;
						bipodFolded=true;
						// Folding moves the ground collider 20 units along x out of the way;
						// unfolding puts it back at its cached position.
						groundCollider.transform.position=groundColliderReturnPosition+new Vector3(20,0,0);
					}
				}
				else
				{
					if(!(bipodCalc<=.05f)&&!movingBipod&&bipodFolded==true)
					{
						movingBipod=true;
						
						bipodUp.renderer.enabled=false;
						
						bipod60.renderer.enabled=true;
						yield return new WaitForSeconds(.033f);
						bipod60.renderer.enabled=false;
						bipod30.renderer.enabled=true;
						yield return new WaitForSeconds(.033f);
						bipod30.renderer.enabled=false;
						bipod.renderer.enabled=true;
						
						movingBipod=false;
						bipodFolded=false;
						
						groundCollider.transform.position=groundColliderReturnPosition;
					}
					if(!(bipodCalc>=-.05f)&&!movingBipod&&bipodFolded==false)
					{
						movingBipod=true;
						
						bipod.renderer.enabled=false;
						bipod30.renderer.enabled=true;
						yield return new WaitForSeconds(.033f);
						bipod30.renderer.enabled=false;
						bipod60.renderer.enabled=true;
						yield return new WaitForSeconds(.033f);
						bipod60.renderer.enabled=false;
						
						bipodUp.renderer.enabled=true;
						
						movingBipod=false;
						bipodFolded=true;
						
						groundCollider.transform.position=groundColliderReturnPosition+new Vector3(20,0,0);
					}
				}
			}
			// Magazine drag. The first hit enlarges the collider so the finger keeps hitting it,
			// records the start point and disables the other colliders. Offsets are hit movement
			// ×10 (x inverted). Example: the finger moves up 0.09 → offset 0.9.
			if(hit.collider.name=="MagazineControl"&&!zoomedIn&&canDrop)
			{
				if(!ammoControlTouched)
				{
				magazineBoxCollider.size=new Vector3(.25f,.25f,.05f);
				ammoControlTouched=true;
				ammoControlOriginalPosition=hit.point.y;
				ammoControlOriginalPositionX=hit.point.x;
				
				otherColliders.SetActiveRecursively(false);
				
				if(newAmmoOnScreen)
				{
					newAmmoTouchedOnce=true;
				}
				}

				
				ammoControlCurrentPosition=hit.point.y;
				ammoControlCurrentPositionX=hit.point.x;
				
				ammoControlOffset=(ammoControlCurrentPosition-ammoControlOriginalPosition)*10;
				
				ammoControlOffsetX=(ammoControlCurrentPositionX-ammoControlOriginalPositionX)*-10;
				
				if(ammoAttached)
				{
					if(!(ammoControlOffset<0))
					{
						Vector3 ammoLocalPosition=ammoTransform.localPosition;
						ammoLocalPosition.y=ammoCrateReturnPosition+ammoControlOffset;
						ammoTransform.localPosition=ammoLocalPosition;
					}
					
					// Dragging an attached magazine up more than 0.8 detaches it and empties the
					// gun. Downward moves are not applied.
					if(!(ammoControlOffset<=.8f)&&ammoAttached)
					{
						ammoAttached=false;
						ammo=0;
						audio.PlayOneShot(reload1);
					}
					
					
				}
				else
				{
					if(ammoOnscreen)
					{
						Vector3 ammoLocalPosition=ammoTransform.localPosition;
						ammoLocalPosition.y=ammoCrateReturnPosition+ammoControlOffset;
						ammoTransform.localPosition=ammoLocalPosition;
					}
					
					if(newAmmoOnScreen)
					{
						
						// A new magazine follows the finger from its spawn pose and tilts (y +
						// 0.7)×10 degrees. Example: from spawn y −1.44, an offset of 1.86 puts y
						// at 0.42, just inside the seat window, with a tilt of about 11.2°.
						ammoTransform.localPosition=newAmmoReturnPosition+new Vector3(ammoControlOffsetX,ammoControlOffset,0);
						Vector3 ammoAngles=ammoTransform.localEulerAngles;
						ammoAngles.z=(ammoTransform.localPosition.y+.7f)*10;
						ammoTransform.localEulerAngles=ammoAngles;
						
						Vector3 ammoPosition=ammoTransform.localPosition;
						
						// Seats when x is within (−1.815, 0.110) and y is within (0.419, 0.802).
						// canDrop then stays false for 0.5 s so the magazine neither falls nor
						// responds to dragging.
						if(!(ammoPosition.x<=-1.815f)&&!(ammoPosition.x>=.110f)&&!(ammoPosition.y>=.802f)&&!(ammoPosition.y<=.419f))
						{
							canDrop=false;
							audio.PlayOneShot(reload2);
							gunBody.animation.Rewind("InsertClip");
							gunBody.animation.Play("InsertClip");
							ammo=47;
							ammoAttached=true;
							ammoOnscreen=true;
							newAmmoOnScreen=false;
							ammoNeedsGuiding=false;
							newAmmoTouchedOnce=false;
							if(!chambered)
							{
								TutorialStep(1);
							}
							else
							{
								TutorialStep(3);
							}
							yield return new WaitForSeconds(.5f);
							canDrop=true;
						}
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Unscrews the barrel over four 0.033×slowMoFactor frames on the visible side, stepping the
	/// barrel texture down by 0.0625 and the handle by 0.125 per frame, then puts the hidden side
	/// on the final frame so both sides agree.
	/// </summary>
	public virtual IEnumerator UnscrewBarrel()
	{
		barrelMoving=true;
		if(!viewNormal)
		{
			for(float i=1;i<5;i++)
			{
				barrelOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-.0625f*i));
				barrelHandleOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,i*-.125f));
				yield return new WaitForSeconds(.033f*slowMoFactor);
			}		
			barrel.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-.25f));
			barrelHandle.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-.5f));
		}
		else
		{
			for(float i=1;i<5;i++)
			{
				barrel.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-.0625f*i));
				barrelHandle.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,i*-.125f));
				yield return new WaitForSeconds(.033f*slowMoFactor);
			}		
			barrelOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-.25f));
			barrelHandleOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-.5f));
		}
		barrelTurned=true;
		barrelMoving=false;
		TutorialStep(6);
	}
	
	/// <summary>
	/// Reverse of UnscrewBarrel over five frames (4 down to 0). It then restores the barrel's local
	/// x to barrelReturnPosition and clears the turned state.
	/// </summary>
	public virtual IEnumerator ScrewBarrel()
	{
		barrelMoving=true;
		if(!viewNormal)
		{
			for(float i=4;i>=0;i--)
			{
				barrelOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-.0625f*i));
				barrelHandleOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,i*-.125f));
				yield return new WaitForSeconds(.033f*slowMoFactor);
			}		
			barrel.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,0));
			barrelHandle.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,0));
		}
		else
		{
			for(float i=4;i>=0;i--)
			{
				barrel.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-.0625f*i));
				barrelHandle.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,i*-.125f));
				yield return new WaitForSeconds(.033f*slowMoFactor);
			}		
			barrelOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,0));
			barrelHandleOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,0));
		}
		Vector3 barrelPosition=barrelTransform.localPosition;
		barrelPosition.x=barrelReturnPosition.x;
		barrelTransform.localPosition=barrelPosition;
		newBarrelOffset=0;
		barrelTurned=false;
		barrelMoving=false;
		TutorialStep(10);
	}
	
	/// <summary>
	/// Stores the step and sets its text. It places overlays in screen viewport coordinates,
	/// mirrored for the other side, with a negative x scale flipping the arrow. Fades and arrow
	/// animations start only when the tutorial is on, so while it is off a call only records the
	/// step.
	/// </summary>
	public virtual void TutorialStep(int newStep)
	{
		tutorialStep=newStep;
		switch (tutorialStep)
		{
			// Step 1: slide hint with a leftward arrow (rightward on the other side).
			case 1:
			tutorialText.guiTexture.texture=tutorialStep1;
			if(viewNormal)
			{
				TutorialSlide.transform.position=new Vector3(.5176437f,.6322274f,1);
				TutorialArrow.transform.position=new Vector3(.3719f,.5544f,1);
				Vector3 arrowScale=TutorialArrow.transform.localScale;
				arrowScale.x=.05875f;
				TutorialArrow.transform.localScale=arrowScale;
				arrowDestination=.1812f;
			}
			else
			{
				TutorialSlide.transform.position=new Vector3(.4823747f,.6322274f,1);
				TutorialArrow.transform.position=new Vector3(.5146f,.5544f,1);
				Vector3 arrowScale=TutorialArrow.transform.localScale;
				arrowScale.x=-.05875f;
				TutorialArrow.transform.localScale=arrowScale;
				arrowDestination=.7285f;
			}
			if(isTutorialOn)
			{
				if(!TutorialSlide.guiTexture.enabled)
				{
					StartCoroutine(FadeIn(TutorialSlide));
				}
				if(!TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeIn(TutorialArrow));
				}
				if(!arrowAnimating)
				{
					StartCoroutine(AnimateArrow());
				}
				if(TutorialLatch.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialLatch));
				}
				if(TutorialArrowVertical.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrowVertical));
				}
			}
			break;
			
			case 2:
			tutorialText.guiTexture.texture=tutorialStep2;
			if(isTutorialOn)
			{
				if(TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if(TutorialSlide.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
				if(TutorialLatch.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialLatch));
				}
				if(TutorialArrowVertical.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrowVertical));
				}
			}
			break;
			
			// Step 3: trigger hint.
			case 3:
			tutorialText.guiTexture.texture=tutorialStep3;
			if(viewNormal)
			{
				TutorialTrigger.transform.position=new Vector3(.2193f,.4366f,1);
			}
			else
			{
				TutorialTrigger.transform.position=new Vector3(.5759f,.4366f,1);
			}
			if(isTutorialOn)
			{
				if(!TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeIn(TutorialTrigger));
				}
				if(TutorialLatch.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialLatch));
				}
				if(TutorialArrowVertical.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrowVertical));
				}
			}
			break;
			
			case 4:
			tutorialText.guiTexture.texture=tutorialStep4;
			if(isTutorialOn)
			{
				if(TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if(TutorialSlide.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
				if(TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				if(TutorialLatch.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialLatch));
				}
				if(TutorialArrowVertical.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrowVertical));
				}
			}
			break;
			
			// Step 5: vertical arrow moving up from 0.4082 to 0.7.
			case 5:
			tutorialText.guiTexture.texture=tutorialStep5;
			TutorialArrowVertical.transform.position=new Vector3(.4503f,.4082f,1);
			{
				Vector3 arrowScale=TutorialArrowVertical.transform.localScale;
				arrowScale.y=.09791667f;
				TutorialArrowVertical.transform.localScale=arrowScale;
			}
			arrowDestinationVertical=.7f;
			if(isTutorialOn)
			{
				if(!arrowAnimatingVertical)
				{
					StartCoroutine(AnimateArrowVertical());
				}
				if(TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				if(TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if(TutorialSlide.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
				if(!arrowAnimatingVertical)
				{
					StartCoroutine(AnimateArrowVertical());
				}
				if(TutorialLatch.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialLatch));
				}
			}
			break;
			
			// Steps 6 and 8 move the horizontal arrow in opposite directions between 0.445 and
			// 0.85 (0.02 and 0.4642 on the other side).
			case 6:
			tutorialText.guiTexture.texture=tutorialStep6;
			if(viewNormal)
			{
				TutorialArrow.transform.position=new Vector3(.445f,.5341f,1);
				Vector3 arrowScale=TutorialArrow.transform.localScale;
				arrowScale.x=-.05875f;
				TutorialArrow.transform.localScale=arrowScale;
				arrowDestination=.85f;
			}
			else
			{
				TutorialArrow.transform.position=new Vector3(.4642f,.5341f,1);
				Vector3 arrowScale=TutorialArrow.transform.localScale;
				arrowScale.x=.05875f;
				TutorialArrow.transform.localScale=arrowScale;
				arrowDestination=.02f;
			}
			if(isTutorialOn)
			{
				if(TutorialSlide.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
				if(!TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeIn(TutorialArrow));
				}
				if(TutorialArrowVertical.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrowVertical));
				}
				if(!arrowAnimating)
				{
					StartCoroutine(AnimateArrow());
				}
				if(TutorialLatch.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialLatch));
				}
				if(TutorialArrowVertical.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrowVertical));
				}
			}
			break;
			
			case 7:
			tutorialText.guiTexture.texture=tutorialStep7;
			if(isTutorialOn)
			{
				if(TutorialSlide.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
				if(TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if(TutorialArrowVertical.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrowVertical));
				}
				if(TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				if(TutorialLatch.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialLatch));
				}
				if(TutorialArrowVertical.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrowVertical));
				}
			}
			break;
			
			case 8:
			tutorialText.guiTexture.texture=tutorialStep8;
			if(viewNormal)
			{
				TutorialArrow.transform.position=new Vector3(.85f,.5341f,1);
				Vector3 arrowScale=TutorialArrow.transform.localScale;
				arrowScale.x=.05875f;
				TutorialArrow.transform.localScale=arrowScale;
				arrowDestination=.445f;
			}
			else
			{
				TutorialArrow.transform.position=new Vector3(.02f,.5341f,1);
				Vector3 arrowScale=TutorialArrow.transform.localScale;
				arrowScale.x=-.05875f;
				TutorialArrow.transform.localScale=arrowScale;
				arrowDestination=.4642f;
			}
			if(isTutorialOn)
			{
				if(TutorialSlide.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
				if(!TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeIn(TutorialArrow));
				}
				if(TutorialArrowVertical.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrowVertical));
				}
				if(!arrowAnimating)
				{
					StartCoroutine(AnimateArrow());
				}
				if(TutorialLatch.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialLatch));
				}
				if(TutorialArrowVertical.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrowVertical));
				}
			}
			break;
			
			// Step 9: vertical arrow flipped, moving down from 0.7 to 0.4082.
			case 9:
			tutorialText.guiTexture.texture=tutorialStep9;
			TutorialArrowVertical.transform.position=new Vector3(.4503f,.7f,1);
			{
				Vector3 arrowScale=TutorialArrowVertical.transform.localScale;
				arrowScale.y=-.09791667f;
				TutorialArrowVertical.transform.localScale=arrowScale;
			}
			arrowDestinationVertical=.4082f;
			if(isTutorialOn)
			{
				if(!arrowAnimatingVertical)
				{
					StartCoroutine(AnimateArrowVertical());
				}
				if(TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				if(TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if(TutorialSlide.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
				if(!arrowAnimatingVertical)
				{
					StartCoroutine(AnimateArrowVertical());
				}
				if(TutorialLatch.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialLatch));
				}
			}
			break;
			
			// Step 10: latch hint.
			case 10:
			tutorialText.guiTexture.texture=tutorialStep10;
			if(viewNormal)
			{
				TutorialLatch.transform.position=new Vector3(.41f,.409f,1);
			}
			else
			{
				TutorialLatch.transform.position=new Vector3(.486f,.4096f,1);
			}
			if(isTutorialOn)
			{
				if(TutorialTrigger.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				if(TutorialArrow.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if(TutorialSlide.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
				if(TutorialArrowVertical.guiTexture.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrowVertical));
				}
				if(!TutorialLatch.guiTexture.enabled)
				{
					StartCoroutine(FadeIn(TutorialLatch));
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Fades alpha from 0 up to 0.475 in 0.025 steps, one per frame (20 frames), then sets it to
	/// 0.5. The speed depends on frame rate, not time.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color fadeColor=fadeIn.color;
		fadeColor.a=0;
		fadeIn.color=fadeColor;
		fadeIn.guiTexture.enabled=true;
		for(float i=0;i<.5f;i+=.025f)
		{
			fadeColor=fadeIn.color;
			fadeColor.a=i;
			fadeIn.color=fadeColor;
			yield return null;
		}
		fadeColor=fadeIn.color;
		fadeColor.a=.5f;
		fadeIn.color=fadeColor;
	}
	
	/// <summary>
	/// Fades from 0.5 down in 0.025 steps per frame, then disables the texture and resets alpha to
	/// 0.5, so a later direct enable (as AnimateArrow does) shows it at full hint opacity.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		Color fadeColor;
		for(float i=.5f;i>0;i-=.025f)
		{
			fadeColor=fadeOut.color;
			fadeColor.a=i;
			fadeOut.color=fadeColor;
			yield return null;
		}
		fadeOut.guiTexture.enabled=false;
		fadeColor=fadeOut.color;
		fadeColor.a=.5f;
		fadeOut.color=fadeColor;
	}
	
	
	/// <summary>
	/// True from the first magazine-control hit in a press until release, which restores the
	/// magazine and colliders.
	/// </summary>
	public bool ammoControlTouched;
	
	public float ammoControlOriginalPosition,ammoControlCurrentPosition;
	
	/// <summary>
	/// ammoAttached: the magazine is seated. ammoOnscreen: the old magazine is still visible (it
	/// falls once detached and released).
	/// </summary>
	public bool ammoAttached=true,ammoOnscreen=true;
	
	public float ammoControlOffset,ammoControlAdjustedOffset,ammoCrateReturnPosition;
	
	/// <summary>
	/// A fresh magazine waits on screen to be dragged into place, or seated by Reload or Bump.
	/// </summary>
	public bool newAmmoOnScreen;
	
	public Transform ammoTransform;
	public float ammoAcceleration;
	public bool ammoNeedsGuiding;
	
	public Vector3 newAmmoReturnPosition;
	
	public bool gettingNewAmmo;
	
	public float ammoControlOriginalPositionX,ammoControlCurrentPositionX,ammoControlOffsetX;
	
	public bool newAmmoTouchedOnce;
	
	public bool tripodTouched;
	
	public float tripodOriginalPositionX,tripodOriginalPositionY,tripodCurrentPositionX,tripodCurrentPositionY;
	
	public bool tripodUp,tripodMoving;
	
	/// <summary>
	/// While set, firing is blocked and slide and new-magazine tutorial steps are skipped.
	/// </summary>
	public bool latchOpen;
	
	public bool barrelTurned;
	public bool barrelTouched;
	public float barrelOriginalPosition,barrelOriginalPositionX,barrelCurrentPosition,barrelCurrentPositionX;
	public bool barrelMoving;
	public Vector3 barrelReturnPosition;
	public float barrelOffsetX;
	public bool barrelMovedOffGun;
	public Vector3 barrelBounceOriginalPosition;
	
	
		
	public float newBarrelOffset;
	public bool newBarrelOnScreen;
	public bool gettingNewBarrel;
	public bool barrelDropped;
	
	/// <summary>
	/// Camera home position taken in Start. All camera offsets are added to it.
	/// </summary>
	public Vector3 originalCameraPosition;
	
	public Vector3 groundColliderReturnPosition;
	
	/// <summary>
	/// Cached by Main from mainCamera and newMuzzleFlash. Start, the toggles and Flash read them.
	/// </summary>
	public DP28CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	
	/// <summary>
	/// Caches the camera control and muzzle animation components and hides the muzzle flash until
	/// Flash shows it. These references must be set before Start and the first shot use them.
	/// </summary>
	public void Main()
	{
		cameraControlScript=(DP28CameraControl)mainCamera.GetComponent(typeof(DP28CameraControl));
		newMuzzleAnimationScript=(AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV));
		
		newMuzzleFlash.active=false;
	}
}
