/*
 * Drives an interactive gun model on a touch screen. Each frame, Update reads the pointer and
 * sends taps to the Check methods, which hit-test GUI textures at the touch-down point. While a
 * finger is held, Update starts SlideTouch, which raycasts to drag the bolt handle, slide,
 * magazine or stock. A button shot needs a live round chambered by cycling the slide and the
 * handle back down; a pulled magazine is replaced by dragging a new one in, after which a bump
 * (reload button or a shake detected in FixedUpdate) refills ammo to 5. Coroutines share public
 * flags such as isBusy, isFiring, movingStock and needsBump to keep actions from overlapping, and
 * TutorialStep updates an on-screen tutorial as these actions happen.
 */
using UnityEngine;

[System.Serializable]
public class AwpConstructor : MonoBehaviour{

	/// <summary>
	/// Pointer position captured on touch down; every Check method hit-tests GUI textures against
	/// it, so they all see where the press began rather than where the finger is now.
	/// </summary>
	private Vector3 fingerPos;
	
	//Variables
	public bool firstTouch;
	
	//Models
	public GameObject gunBody;
	public GameObject slide;
	public GameObject handle;
	public GameObject knife;
	public GameObject gunBack;
	/// <summary>
	/// Frames of the stock fold animation; SlideTouch shows one at a time by toggling renderers,
	/// and the OS set is used only on the normal view.
	/// </summary>
	public GameObject stock0;
	public GameObject stock30;
	public GameObject stock60;
	public GameObject stock90;
	public GameObject stock120;
	public GameObject stock150;
	public GameObject stock180;
	public GameObject stock30OS;
	public GameObject stock60OS;
	public GameObject stock90OS;
	public GameObject stock120OS;
	public GameObject stock150OS;
	public GameObject triggerCollider;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	
	//GUI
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
	/// <summary>
	/// True while a finger drags the magazine; set on the first SlideTouch hit and cleared on
	/// release, and while true it stops the falling animation in Update.
	/// </summary>
	public bool ammoControlTouched;
	/// <summary>
	/// World Y of the first magazine hit; the drag offset is measured from it and scaled by 10 in
	/// SlideTouch.
	/// </summary>
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Local Y of the attached magazine, cached in cacheReturnPosition; downward drags start from
	/// it and a released attached magazine snaps back to it.
	/// </summary>
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	public bool newAmmoOnScreen;
	public Transform ammoTransform;
	/// <summary>
	/// Extra per-frame fall of a released magazine; grows by 0.015 each frame and resets to 0 once
	/// the magazine leaves the screen.
	/// </summary>
	public float ammoAcceleration;
	public bool ammoNeedsGuiding;
	/// <summary>
	/// Local start position of the new magazine; its drag offsets are added to this.
	/// </summary>
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	public bool newAmmoTouchedOnce;
	public bool gettingAmmo;
	public GameObject stockCollider;
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;
	/// <summary>
	/// Guards the multi-frame stock fold and unfold sequences, since SlideTouch is started again on
	/// every held frame.
	/// </summary>
	public bool movingStock;
	public bool stockFolded;
	public bool stockTouched;
	/// <summary>
	/// World X of the first stock hit; stockCalc is the current hit X minus this.
	/// </summary>
	public float stockTouchPosition;
	public float stockCalc;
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
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public Texture2D tutorialStep6;
	public Texture2D tutorialStep7;
	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Current tutorial step, 1 to 7; TutorialStep keeps it updated even while the tutorial is
	/// hidden, so turning the tutorial on resumes at the matching step.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public bool arrowVerticalAnimating;
	/// <summary>
	/// Screen-space X the horizontal arrow eases toward in AnimateArrow; TutorialStep sets it per
	/// step and side.
	/// </summary>
	public float arrowDestination;
	public float arrowDestinationVertical;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	public Texture2D ammo5;
	public Texture2D ammo4;
	public Texture2D ammo3;
	public Texture2D ammo2;
	public Texture2D ammo1;
	public Texture2D ammo0;
	public Texture2D ammoBump;
	public Texture2D ammoBumpReverse;
	
	//Finger
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	private float touch1;
	private float touch2;
	private float touch3;
	
	//Audio
	public AudioClip gunShot;
	public AudioClip silencedGunShot;
	public AudioClip pullBack;
	public AudioClip letGo;
	public AudioClip slideUp;
	public AudioClip slideDown;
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
	
	//Switches
	public int whileLoopReference;
	/// <summary>
	/// Set by a fire press and cleared on every release; CheckAutoFire only keeps firing while it
	/// is true.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 s after each release; a press inside that window does not refresh
	/// currentTapReference.
	/// </summary>
	public bool autoFireHold;
	public bool is3Round = false;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	/// <summary>
	/// Set during Reload and for one frame of ToggleSettings; while true, firing, reloading and
	/// reopening settings are refused.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// Together with chamberedIsSpent this models the chamber: chambered and not spent is a live
	/// round, chambered and spent is a fired case ejected as a shell, and a live round pulled out
	/// is ejected as a bullet.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	public bool textureFiltered;
	public bool handleUp;
	public bool handleMoving;
	/// <summary>
	/// Bolt position from the slide thresholds in Update: forward at -0.155 or above, middle below
	/// -0.16, and back below -0.202, where both flags go false.
	/// </summary>
	public bool boltForward = true;
	public bool boltMiddle;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool viewNormal = true;
	public bool isSlowMo;
	/// <summary>
	/// False until the first slide hit of a drag, when slideOffset and originalHity take that hit;
	/// cleared on release.
	/// </summary>
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	/// <summary>
	/// Set after a reload or magazine insert; while true, firing is refused and the next
	/// reload-button tap or shake runs Bump instead.
	/// </summary>
	public bool needsBump;
	public bool topLock;
	public bool chamberedIsSpent;
	/// <summary>
	/// Cleared while the handle is up and restored when the handle goes down with the slide
	/// forward, or when the slide closes on a round with the handle down; button and trigger shots
	/// require it.
	/// </summary>
	public bool slideInFirePosition;
	public bool movingToOtherSide;

	//Values
	public int ammo = 5;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Counts releases; a press copies it into currentTapReference, and ConstantFireTimer only
	/// fires again when the two still match, meaning no release happened since the press.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	public int bulletsFired;
	/// <summary>
	/// Shared by EjectShell and EjectBullet to pick the next of eight pooled objects; it cycles 1
	/// to 8.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float slideOffset;
	/// <summary>
	/// Slide X the finger is asking for; Update compares it with the bolt thresholds while
	/// userSliding is true.
	/// </summary>
	public float slideCalc;
	/// <summary>
	/// Slide X cached at start; a drag never moves the slide to or past it.
	/// </summary>
	public float originalSlideReturnPosition;
	/// <summary>
	/// Slide X at the start of the current drag; updated on release so the next drag continues from
	/// where the slide was left.
	/// </summary>
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 normally and 0.25 in slow motion. Waits are multiplied by it and lerp rates divided by it,
	/// so animations keep real-time speed at Time.timeScale 0.25. Example: 0.016 * 0.25 = 0.004
	/// game seconds, which is 0.016 real seconds at that scale.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes, updated in FixedUpdate.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last shake action; another shake within 0.5 s is ignored.
	/// </summary>
	public float lastTime;
	public float topLockOffset;
	/// <summary>
	/// Delay between shell spin frames; SlowMo sets it to 0.016 or 0.01.
	/// </summary>
	public float animationFrameTime;
	public float boltSlideOffset;
	/// <summary>
	/// Z offset added to the camera's original position: 0 on the normal side, 3.4 on the other
	/// side and 1.72 while switching.
	/// </summary>
	public float viewDifferentOffset;
	/// <summary>
	/// Extra camera Y, used only midway through a side switch.
	/// </summary>
	public float viewHeightJumpOffset;
	
	public Vector3 originalCameraPosition;
	/// <summary>
	/// Y of the first slide hit in a drag; moving above it raises the handle and moving below it
	/// lowers it.
	/// </summary>
	public float originalHity;
	public float currentHity;
	
	//Scripts
	public AwpCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;

	//Movement
	public float speed = 5f;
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
	public GameObject bullet1;
	public GameObject bullet2;
	public GameObject bullet3;
	public GameObject bullet4;
	public GameObject bullet5;
	public GameObject bullet6;
	public GameObject bullet7;
	public GameObject bullet8;
	
	//FlurryAnalytics 
	public virtual void OnApplicationPause (bool paused) {
		if (paused) {
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		} else {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	public virtual void Start(){
		
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - AWP", false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// This cached position anchors all later camera lerps and side-switch offsets.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;

		//Values
		ammo = 5;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		//Coroutines
		StartCoroutine(cacheReturnPosition());
		
		//Transform
		cameraTransform = mainCamera.transform;

		//Menu
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		// Any stored value other than -1, including a missing key, which GetFloat returns as 0,
		// gives the regular direction.
		if (PlayerPrefs.GetFloat("thumbstickDirection") == -1f){
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		} else {
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		// Parenting the muzzle flash to the gun body makes it move with the body's Fire animation.
		newMuzzleFlash.transform.parent = gunBody.transform;
		
		//Slo-mo
		Time.timeScale = 1f;
		slowMoFactor = 1;
		
		slideInFirePosition = true;
		

	}
	
	public virtual System.Collections.IEnumerator cacheReturnPosition(){
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		originalSlideReturnPosition = slideReturnPosition;
		
		triggerReturnPosition = -0.1538711f;
		
		ammoTransform = clipFull.transform;
		// Parenting the magazine collider to the magazine makes the collider travel with a dragged
		// or falling magazine.
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(-3.4114f, -0.6635f, -0.1357f);
	}
	
	public virtual void FixedUpdate(){
		
		// Each axis is low-passed with weight 0.1 on the new reading, so the difference from the
		// raw value keeps only sudden changes. Example: with the filter at 1.0, a jump to 3.5
		// moves the filter to 1.25 and gives a delta of 2.25.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX1 = Input.acceleration.x - myAccelerometer1;
		float deltaY2 = Input.acceleration.y - myAccelerometer2;
		float deltaZ3 = Input.acceleration.z - myAccelerometer3;
		
		float totalOffset = Mathf.Sqrt((deltaX1 * deltaX1) + (deltaY2 * deltaY2) + (deltaZ3 * deltaZ3));
		
		// A shake is a delta magnitude of at least 2.2, acted on at most once every 0.5 s; it
		// fires when no bump is pending and performs the bump otherwise.
		if (totalOffset >= 2.2f && !(Time.time <= lastTime + 0.5f)){
			if (!needsBump && !isFiring && !isBusy){
				FireFromButton();
			}
			
			if (needsBump){
				needsBump = false;
				StartCoroutine(Bump());
			}
			
			lastTime = Time.time;
		}
		
	}
	
	public virtual void Update(){
		
		//Zoom Camera Back
		if (!zoomedIn){
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset)){
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		} else {
			if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
				cameraTransform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y, Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor));
			}
		}
		
		//Go back to lobby
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch){
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection4");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		//Open Settings
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch){
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		
		//Magazine Animate on Eject

			if (!ammoAttached && ammoOnscreen){
				
				if (!ammoControlTouched){
					ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - ( 0.05f + ammoAcceleration ), ammoTransform.localPosition.z);
					ammoAcceleration += 0.015f;
					
				}
				
				if (ammoTransform.localPosition.y < -7){
					ammoOnscreen = false;
					StartCoroutine(GetNewAmmo());
					ammoAcceleration = 0;
				}
			}
		
			// The new magazine only falls after it has been touched once and let go; below -10 it
			// counts as dropped and GetNewAmmo brings another.
			if (newAmmoOnScreen && !ammoAttached){
				
				if (!ammoControlTouched && newAmmoTouchedOnce){
					ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - ( 0.05f + ammoAcceleration ), ammoTransform.localPosition.z);
					ammoAcceleration += 0.015f;
					
				}
				
				if (ammoTransform.localPosition.y < -10){
					newAmmoOnScreen = false;
					StartCoroutine(GetNewAmmo());
					ammoAcceleration = 0;
					newAmmoTouchedOnce = false;
				}
			}
		
		
		// Pulling past -0.202 locks the slide at -0.203, ejects whatever is chambered and marks
		// the pull with hammerSoundHasTriggered; coming back to -0.155 or above after that closes
		// the bolt at -0.14444 and chambers the next round.
		if (userSliding == true){
			//Checks
			if (slideCalc < -0.202f && !hammerSoundHasTriggered){
				slide.transform.position = new Vector3(-0.203f, slide.transform.position.y, slide.transform.position.z);
				audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				boltForward = false;
				boltMiddle = false;
				
				// Ejection is skipped while isFiring, which lasts 0.2 s after a shot.
				if (chambered){
					if (chamberedIsSpent == true){
						if (!isFiring){
							StartCoroutine(EjectShell());
						}
					} else {
						if (!isFiring){
							StartCoroutine(EjectBullet());
						}
					}
				}
				
				//Tutorial Run
				if (ammo > 0){
					TutorialStep(3);
				} else {
					TutorialStep(6);
				}
			}
				
			if (slideCalc < -0.16f && boltForward){
				boltForward = false;
				boltMiddle = true;
				
				if (tutorialStep == 4){
					TutorialStep(3);
				}
			}
			
			// Closing with ammo left chambers a fresh round taken from the magazine, and closing
			// with none leaves the chamber empty. Example: ammo 3 becomes 2 with a live round
			// chambered.
			if (slideCalc >= -0.155f && hammerSoundHasTriggered){
				boltForward = true;
				boltMiddle = false;
				
				if (ammo == 0){
					chambered = false;
				}
				
				if (ammo > 0){
					chambered = true;
					chamberedIsSpent = false;
					ammo--;
					UpdateClip();
				}
				
				slide.transform.position = new Vector3(-0.14444f, slide.transform.position.y, slide.transform.position.z);
				userSliding = false;
				audio.PlayOneShot(letGo);
				hammerSoundHasTriggered = false;
				
				//Tutorial
				if (chambered && !slideInFirePosition){
					
					if (handleUp == true){
						TutorialStep(4);
					} else {
						TutorialStep(5);
						slideInFirePosition = true;
					}
				
				}
				
			}
		}
		
		//Finger Touches
		
		//On Touch Down
		if (Input.GetMouseButtonDown(0) && firstTouch){
		fingerPos = Input.mousePosition;
			
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			
			//Finger Collisions
			if (!isSettingsMenu){
				
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				
				CheckColliders();
				
			} else {
				
				if (isAccessoriesMenu){
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				} else {
					CheckSlowMo();
					CheckLimitedAmmo();
					CheckThumbstick();
					
					// CheckCloseSettings runs before CheckSettings. The closing ToggleSettings
					// runs to its first yield at once and leaves isBusy set, so CheckSettings
					// cannot reopen the menu on the same tap.
					CheckCloseSettings();
					CheckSettings();
					CheckBackToGunSelection();
				}
			}
			
		}
		
		//Touch Up
		if(Input.GetMouseButtonUp(0)){
			if (firstTouch){
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;
				StartCoroutine(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.texture = fireButtonInactiveGUI;
			
				if (!isSettingsMenu){
				
				// Releasing the slide stores where it stopped, so the next drag resumes from
				// there.
				if (userSliding == true){
					slideOffsetCalc = false;
					boltSlideOffset = slideCalc;
					
					slideReturnPosition = slide.transform.position.x;
				}
				
				if (userSliding == true){
					slideOffsetCalc = false;
					boltSlideOffset = slideCalc;
					
					slideReturnPosition = slide.transform.position.x;
					Debug.Log("SlideReturnPosition is " + slideReturnPosition);
				}
				
				magazineCollider.active = true;
					
				// An attached magazine that was being held snaps back to its cached Y, and its
				// collider shrinks back from the size it had during the drag.
				if (ammoControlTouched){
					
					if (ammoAttached){
						ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition, ammoTransform.localPosition.z);
					}
					
					magazineBoxCollider.size = new Vector3(0.06f,0.055f,0.05f);
				}
				
				// Colliders hidden during a magazine drag are shown again on release.
				ammoControlTouched = false;
				magazineCollider.active = true;
				stockCollider.active = true;
				otherColliders.SetActiveRecursively(true);
				
				} //End Settings Check Block

			} //End First Touch Check
			
			else {
				firstTouch = true;	
			}

		} //End Touch Up Check
		
		//While Finger is on surface
		if(Input.GetMouseButton(0) && firstTouch){
			
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			
			if (!isSettingsMenu){
			StartCoroutine(SlideTouch());
			}
			
		}

	}//End Update
	
	//Settings
	
	public virtual void CheckBackToGunSelection(){
		
		// Stores a gun-selection scene name under LoadLevel and loads the Loading scene at normal
		// time scale, like the Escape path but with a different scene name.
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
				Time.timeScale = 1f;
				PlayerPrefs.SetString("LoadLevel", "GunSelection3");
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			} 

	}
	
	public virtual void CheckZoom(){
		
		// Ignored while a zoom animation is running.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming){
			
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
			
		} 
		
	}
	
	public virtual System.Collections.IEnumerator Zoom(){
		
		// Zooming out steps the field of view through 12, 13, 14 and 15, one scaled frame-time
		// apart, and settles at 16.5. Zooming in steps through 16, 15, 14 and 13, easing the
		// camera toward an X shift of -0.07588 on each step, and settles at 12.
		if (zoomedIn == true){
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			if (!silenced && !knifeActive){
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			} else {
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			
				for (float i2 = 12; i2 < 16; i2 += 1){
					mainCamera.fieldOfView = i2;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
		
			mainCamera.fieldOfView = 16.5f;
			zooming = false;
		} else {
			
			// Zooming in turns the tutorial off.
			if (isTutorialOn){ToggleTutorialObjects();}
			
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.texture = zoomButtonActiveGUI;
			for (float i = 16; i > 12; i -= 1){
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.07588f,0,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
			mainCamera.fieldOfView = 12f;		
			zooming = false;
		}
	}
	
	public virtual void CheckSlowMo(){
		if (slowMoGUI.guiTexture.HitTest(fingerPos)){
			
			SlowMo();
			cameraControlScript.SetNavigate(false);
		} 
	}
	
	public virtual void SlowMo(){
		// Toggles between normal and quarter speed, passing the factor to the muzzle animation,
		// the touch pad and the camera control, lowering audio pitch to 0.75 and shortening shell
		// frames to 0.01 s.
		if (isSlowMo == true){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1f;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;
		} else {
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
	
	public virtual void CheckLimitedAmmo(){
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		} 
	}
	
	public virtual void LimitAmmo(){
		if (unlimitedAmmo == true){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		} else {
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 5;
			UpdateClip();
		}
	}
	
	public virtual void CheckThumbstick(){
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		} 
	}
	
	public virtual void SetThumbstick(){
		if (regularThumbstick == true){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			// Saved to PlayerPrefs so Start restores the choice on the next launch.
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
		} else {
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	
	public virtual void CheckAccessories(){
		
		// Tests the touch-down point against fixed screen pixel bounds instead of a GUI hit test,
		// so the area does not scale with screen size.
		if (downX < 314 && downX > 176 && downY < 142 && downY > 115){
				ChooseAccessories();
				cameraControlScript.SetNavigate(false);
			} 
	} 
	
	public virtual void ChooseAccessories(){
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
	}
	
	public virtual System.Collections.IEnumerator ReturnCamera(){
		// Runs 31 lerp steps toward the original camera position, each one scaled frame-time
		// apart.
		for (int i = 1; i < 32; i++){
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	public virtual void CheckOtherSide(){
		
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide){
				StartCoroutine(ToggleOtherSide());
			} 
		
	}
	
	public virtual System.Collections.IEnumerator ToggleOtherSide(){
		movingToOtherSide = true;
		
		if (viewNormal){
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			clipIndicator.transform.localScale = new Vector3(-0.1527f, 0.2395f, 1f);
			// A pending-bump indicator is swapped for its mirrored texture.
			if (needsBump){clipIndicator.texture = ammoBumpReverse;}
			if (isTutorialOn){
				TutorialStep(tutorialStep);
			} 
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			// movingToOtherSide stays true for 0.2 s more, so taps on the button during the switch
			// are ignored.
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		} else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			gunBody.renderer.enabled = true;
			clipIndicator.transform.localScale = new Vector3(0.1527f, 0.2395f, 1f);
			if (needsBump){clipIndicator.texture = ammoBump;}
			if (isTutorialOn){
				TutorialStep(tutorialStep);
			}
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
			viewDifferentOffset = 0f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		
	}
	
	//Tutorial Functions
	
	public virtual void CheckTutorial(){
		
		if (GUITutorialButton.guiTexture.HitTest(fingerPos)){
				ToggleTutorialObjects();
			} 
		
	}
	
	public virtual void ToggleTutorialObjects(){
		
		// Turning the tutorial on also leaves slow motion and zoom. Turning it off hides the text
		// and both arrows, and fades out the trigger marker if it is shown.
		if (!isTutorialOn){
			if (isSlowMo){
				SlowMo();
			}
			isTutorialOn = true;
			tutorialText.enabled = true;
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			if (zoomedIn){
				StartCoroutine(Zoom());
			}
			TutorialStep(tutorialStep);
		} else {
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			TutorialArrowVertical.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled){
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			
		}
	}
	
	public virtual System.Collections.IEnumerator AnimateArrow(){
		
		TutorialArrow.enabled = true;
		TutorialArrowVertical.enabled = false;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		
		// Eases the arrow toward arrowDestination every 0.016 s while the step stays 2 or 3 and
		// the tutorial is on; a step change ends the loop, and TutorialStep starts a fresh
		// coroutine for the new step.
		if (tutorialStep == 2){
			while(tutorialStep == 2 && isTutorialOn){
				arrowTransform.position = new Vector3(Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor),
														arrowTransform.position.y,
														arrowTransform.position.z);
				yield return new WaitForSeconds(0.016f);
			}
		}
			
		if (tutorialStep == 3){
			while(tutorialStep == 3 && isTutorialOn){
				arrowTransform.position = new Vector3(Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor),
													arrowTransform.position.y,
													arrowTransform.position.z);
				yield return new WaitForSeconds(0.016f);
			}
		}
		
	}
	
	public virtual System.Collections.IEnumerator AnimateArrowVertical(){
		
		TutorialArrowVertical.enabled = true;
		TutorialArrow.enabled = false;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrowVertical.transform;
		
		// Eases the vertical arrow toward arrowDestinationVertical while the step stays 1 or 4 and
		// the tutorial is on.
		if (tutorialStep == 1){
			while(tutorialStep == 1 && isTutorialOn){
				arrowTransform.position = new Vector3(arrowTransform.position.x,
														Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor),
														arrowTransform.position.z);
				yield return new WaitForSeconds(0.016f);
			}
		}
		
		if (tutorialStep == 4){
			while(tutorialStep == 4 && isTutorialOn){
				arrowTransform.position = new Vector3(arrowTransform.position.x,
														Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor),
														arrowTransform.position.z);
				yield return new WaitForSeconds(0.016f);
			}
		}
		
	}
	
	//Dynamic GUI Controls
	
	public virtual void CheckSettings(){
		
		// Only opens the menu; closing is handled by CheckCloseSettings and the Menu key.
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy){
			StartCoroutine(ToggleSettings());
		}
	}
	
	public virtual System.Collections.IEnumerator ToggleSettings(){
		
		// isBusy holds for one frame, which also blocks firing and reloading during that frame.
		isBusy = true;
		
		if (isSettingsMenu){
			// Closing from the accessories page only hides that page.
			if (isAccessoriesMenu){
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
			} else {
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
		} else {
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			topMenuGUI.enabled = true;
			slowMoGUI.enabled = true;
			otherSideGUI.enabled = false;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			if (isTutorialOn){ToggleTutorialObjects();}
		}
		
		yield return null;
		isBusy = false;
	}
	
	public virtual void CheckCloseSettings(){
		// A tap anywhere outside the settings panel closes it, except on the gun-selection button,
		// which CheckBackToGunSelection handles.
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			StartCoroutine(ToggleSettings());
		}
	}
	
	public virtual void CheckFireButton(){
		
		if (GUIFireButton.guiTexture.HitTest(fingerPos)){
			
			// Outside the 0.11 s after a release, a press records the current release count so
			// ConstantFireTimer can tell whether the finger was lifted.
			if (!autoFireHold){
				currentTapReference = triggerTapReference;
			}
			
			triggerHeldDown = true;
			if (!isBusy){
				if (!isFiring){
					FireFromButton();
				}
			}
		}
	}
	
	public virtual void FireFromButton(){
		if (!isBusy && !needsBump){
			
			// Fires only a live chambered round with the handle down and plays the empty click
			// otherwise; either way the fire button shows as pressed until the next release.
			if (chambered == true && chamberedIsSpent == false && slideInFirePosition == true){
				
				FireGun();
				if (unlimitedAmmo && needsBump){chambered = false;}
				StartCoroutine(triggerHold());
			} else {
				audio.PlayOneShot(emptyClick);	
			}
			
			GUIFireButton.texture = fireButtonActiveGUI;
			
			
		}
	}
	
	public virtual System.Collections.IEnumerator AutoFireHold(){
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	public virtual System.Collections.IEnumerator ConstantFireTimer(){
		// After 0.1 s, fires again only if no release has happened since the press.
		yield return new WaitForSeconds(0.1f);
		if (triggerTapReference == currentTapReference){
			CheckAutoFire();
		}
	}
	
	public virtual void CheckAutoFire(){
		
		if (triggerHeldDown){
			
			if (chambered){
			FireGun();
				
				// In three-round mode a new timer is scheduled only while fewer than 3 shots have
				// been fired since the last release, because release clears bulletsFired.
				if (is3Round){
				
					if (bulletsFired < 3){StartCoroutine(ConstantFireTimer());}
		
				} else {StartCoroutine(ConstantFireTimer());}
			
				// Each automatic shot takes a round straight from the magazine without cycling the
				// slide.
				if (ammo == 0){
					chambered = false;
				}
					
				if (ammo > 0){
					ammo--;
					UpdateClip();
				}
				
				if (unlimitedAmmo && needsBump){chambered = false;}
			
			} else {
				audio.PlayOneShot(emptyClick);	
			}
		}
	}
	
	public virtual void CheckReloadButton(){
		
		if (GUIControlReload.guiTexture.HitTest(fingerPos)){
			
			// From the other side the button only counts in the bottom 100 pixels of the screen; a
			// pending bump is performed instead of a new reload.
			if (viewNormal){
				if (!needsBump){
					cameraControlScript.SetNavigate(false);
					StartCoroutine(Reload());
				} else {
					needsBump = false;
					StartCoroutine(Bump());
				}
				
			} else if (downY < 100) {
				if (!needsBump){
					cameraControlScript.SetNavigate(false);
					StartCoroutine(Reload());
				} else {
					needsBump = false;
					StartCoroutine(Bump());
				}
				
			}
			
		}
		
	}
	
	public virtual System.Collections.IEnumerator Reload(){
		
		// Empties the magazine and plays the reload animation; after 0.95 s it sets needsBump, so
		// firing waits for a Bump. Ignored while busy or firing.
		if (!isBusy && !isFiring){
			ammo = 0;
			isBusy = true;
			gunBody.animation.Rewind("Reload");
			gunBody.animation.Play("Reload");
			audio.PlayOneShot(reload1);
			yield return new WaitForSeconds(0.95f);
			audio.PlayOneShot(reload2);
			if (viewNormal){clipIndicator.texture = ammoBump;} else {clipIndicator.texture = ammoBumpReverse;}
			isBusy = false;
			needsBump = true;
			TutorialStep(7);
		}
	}
	
	public virtual System.Collections.IEnumerator GetNewAmmo(){
		// Half a second after the old magazine leaves, the ClipAppear animation brings a new one
		// on screen for SlideTouch to drag in.
		gettingAmmo = true;
		audio.PlayOneShot(reload2);
		clipIndicator.enabled = true;
		yield return new WaitForSeconds(0.5f);
		gunBody.animation.Play("ClipAppear");
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}
	
	public virtual System.Collections.IEnumerator Bump(){
		// Refills to 5, then after 0.5 s points the tutorial to the next action based on the bolt
		// and handle state.
		ammo = 5;
		UpdateClip();
		audio.PlayOneShot(reload3);
		if (!topLock){
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		yield return new WaitForSeconds(0.5f);
		
		if (boltForward){
			
		if (!handleUp){
			TutorialStep(1);
		} else {
			TutorialStep(2);
		}
		
		} else {TutorialStep(3);}
	}
	
	public virtual void CheckColliders(){
		
		if (!isFiring){
		// Raycasts up to 5 units from the touch, and a trigger hit repeats the fire button's
		// checks; PushHandleUp deactivates triggerCollider while the handle is up.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
 		if (Physics.Raycast(ray, out hit, 5f)) {
			
			//Trigger
			if (hit.collider.name == "TriggerControl" && !isBusy){
				if (!autoFireHold){
					currentTapReference = triggerTapReference;
				}
				
				triggerHeldDown = true;
				cameraControlScript.SetNavigate(false);
				if (!isBusy && !needsBump){
					if (chambered && !chamberedIsSpent && slideInFirePosition){
						FireGun();
						if (unlimitedAmmo && needsBump){chambered = false;}
						StartCoroutine(triggerHold());
					} else {
						audio.PlayOneShot(emptyClick);
					}
				}
			}
			
        }
		}
		
	}
	
	public virtual void FireGun(){

		if (isTutorialOn && TutorialTrigger.enabled){
			StartCoroutine(FadeOut(TutorialTrigger));
		}

		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		Flash();
		// Marks the chambered round spent, so the slide must be cycled before another button shot;
		// the tutorial moves to step 1, or to step 6 when the magazine is empty.
		chamberedIsSpent = true;

		//Tutorial
		if (ammo > 0){
			TutorialStep(1);
		} else {
			TutorialStep(6);
		}
		
		// Counted against the three-round burst limit.
		bulletsFired++;

	}
	
	public virtual System.Collections.IEnumerator EjectShell(){
		
		GameObject ejectedShell = null;
		
		// Picks the next pooled shell by ejectShellReference.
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
		}

		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		int shellSoundReference;
		
		// Random.Range with ints excludes the upper bound, so this is 0 or 1 and picks the slow or
		// fast spin evenly.
		int randomShellSpeed = Random.Range(0,2);
		if (randomShellSpeed == 0){
			StartCoroutine(ShellSpinSlow(ejectedShell));
		} else {
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		
		// ejectShellReference / 10 is integer division, so for references 1 to 8 the wait is 0.6
		// s; the reference then advances, and 8 % 8 + 1 wraps it to 1.
		float waitTime = 0.6f + (ejectShellReference / 10);
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		
		// 0, 1 or 2 picks one of three case-drop sounds.
		shellSoundReference = Random.Range(0,3);
		
		switch(shellSoundReference){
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
	
	public virtual System.Collections.IEnumerator ShellSpinSlow(GameObject shell){
		
		yield return new WaitForSeconds(0.02f);
		
		// Steps the texture offset across 15 columns 0.0625 apart, with four rows 0.03125 apart in
		// each column, for 60 frames of animationFrameTime.
		for (float i = 1; i < 16; i += 1){
			
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.0625f*i),0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.0625f*i),-0.03125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.0625f*i),-0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.0625f*i),-0.09375f));
			yield return new WaitForSeconds(animationFrameTime);
			
		}
	}
	
	public virtual System.Collections.IEnumerator ShellSpinFast(GameObject shell){
		
		yield return new WaitForSeconds(0.02f);
		
		// Steps 31 columns with two rows 0.0625 apart in each, for 62 frames.
		for (float i = 1; i < 32; i += 1){
			
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.0625f*i),0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.0625f*i),-0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			
		}
	}
	
	public virtual void UpdateClip(){
		// Shows the indicator texture for 0 to 5 rounds; any other value leaves it unchanged.
		switch (ammo){
			case 0:
				clipIndicator.texture = ammo0;
				break;
			
			case 1:
				clipIndicator.texture = ammo1;
				// In unlimited mode, reaching 1 jumps to 6, so the next decrement shows 5 and the
				// count runs 5, 4, 3, 2, 1, 5 without reaching 0.
				if (unlimitedAmmo){ammo = 6;}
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
		}
	}
	
	public virtual void Flash(){
		
		// Silenced shots skip the muzzle flash; otherwise the flash is shown and its animation
		// restarts from frame 0.
		if (silenced){
			audio.PlayOneShot(silencedGunShot);
		} else {
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		}
	}
	
	public virtual System.Collections.IEnumerator EjectBullet(){
		
		GameObject ejectedShell = null;
		
		// Uses the same ejectShellReference as EjectShell, so shells and bullets share one
		// rotation through slots 1 to 8.
		switch (ejectShellReference){
			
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
		if (randomShellSpeed == 0){
			StartCoroutine(ShellSpinSlow(ejectedShell));
		} else {
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		
		float waitTime = 0.6f + (ejectShellReference / 10);
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		
		audio.PlayOneShot(shellEmpty);

	}
	
	public virtual System.Collections.IEnumerator triggerHold(){
		
		// isFiring lasts 0.2 s after a shot and blocks another shot, slide ejection and the
		// trigger raycast in CheckColliders.
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
		
	}
	
	public virtual void CheckSlide(){
		
	}
	
	public virtual void ToggleFilteredTexture(){
		
	}
	
	//slide move
	public virtual System.Collections.IEnumerator SlideTouch(){
		// Raycasts up to 5 units and acts on the nearest hit if it is MagazineControl,
		// StockControl or SlideControl.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
 		if (Physics.Raycast(ray, out hit, 5f)) {
			
			//Magazine
			if (hit.collider.name == "MagazineControl" && !zoomedIn && !movingStock){
				
				// The first hit of a drag records its point, hides the other colliders so the ray
				// keeps reaching the magazine, and enlarges the magazine collider.
				if (!ammoControlTouched){
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					otherColliders.SetActiveRecursively(false);
					if (newAmmoOnScreen){
						newAmmoTouchedOnce = true;
					}
					
					magazineBoxCollider.size = new Vector3(0.3f,0.3f,0.05f);
				}
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
				//Calculations
				ammoControlOffset = ( ammoControlCurrentPosition - ammoControlOriginalPosition ) * ( 10 );
				ammoControlOffsetX = ( ammoControlCurrentPositionX - ammoControlOriginalPositionX ) * ( -10 );
				//Settings Limits
				if (ammoAttached){
					if (!(ammoControlOffset > 0)){ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);}
					
					if (ammoControlOffset < -0.25f && ammoAttached){
						ammoAttached = false;
					ammo = 0;
					audio.PlayOneShot(reload1);
					}
				} else {
				
				if (ammoOnscreen){ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);}
					if (newAmmoOnScreen){
						// The new magazine follows the finger from newAmmoReturnPosition and tilts
						// with its height, with a Z angle of (y + 0.7) * 10 degrees.
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
						ammoTransform.localEulerAngles = new Vector3(ammoTransform.localEulerAngles.x,
						ammoTransform.localEulerAngles.y,
						(ammoTransform.localPosition.y + 0.7f) * 10 );
						
						Vector3 ammoPosition = ammoTransform.localPosition;
						// Inside this box the magazine snaps in: ammo goes to 5, colliders are
						// restored and needsBump is set, so a bump must come before firing.
						if (ammoPosition.x < (-0.9176f) && ammoPosition.x > (-1.9196f) &&
							ammoPosition.y < (-0.1475f) && ammoPosition.y > (-0.6652f) &&
							!ammoAttached){
							audio.PlayOneShot(reload2);
							gunBody.animation.Play("InsertClip");
							ammo = 5;
							UpdateClip();
							ammoAttached = true;
							ammoOnscreen = true;
							newAmmoOnScreen = false;
							ammoNeedsGuiding = false;
							newAmmoTouchedOnce = false;
							ammoAttached = true;
							otherColliders.SetActiveRecursively(true);
							if (viewNormal){clipIndicator.texture = ammoBump;} else {clipIndicator.texture = ammoBumpReverse;}
							isBusy = false;
							needsBump = true;
							TutorialStep(7);
							
							yield return new WaitForSeconds(0.5f);
						}
					}
				}
			}
			
			//Stock
			if (hit.collider.name == "StockControl" && !zoomedIn){
				
				if (!stockTouched){
					Debug.Log("Stock Touched");
					stockTouchPosition = hit.point.x;
					stockTouched = true;
				}
				
				stockCalc = hit.point.x - stockTouchPosition;
				
				// Off the normal view the fold steps through frames 0, 30, 60, 90, 120 and 180,
				// 0.033 s apart. The normal view uses the OS frames, including 150, and settles
				// for 0.35 s instead of 0.25 s.
				if (!viewNormal){
					if (stockCalc > 0.05f && !movingStock && !stockFolded){
						movingStock = true;
						stock0.renderer.enabled = false;
						stock30.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock30.renderer.enabled = false;
						stock60.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock60.renderer.enabled = false;
						stock90.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock90.renderer.enabled = false;
						stock120.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock120.renderer.enabled = false;
						stock180.renderer.enabled = true;
						audio.PlayOneShot(emptyClick);
						stockFolded = true;
						yield return new WaitForSeconds(0.25f);
						movingStock = false;
					}
					
					if (stockCalc < 0.05f && !movingStock && stockFolded){
						movingStock = true;
						stock180.renderer.enabled = false;
						stock120.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock120.renderer.enabled = false;
						stock90.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock90.renderer.enabled = false;
						stock60.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock60.renderer.enabled = false;
						stock30.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock30.renderer.enabled = false;
						stock0.renderer.enabled = true;
						audio.PlayOneShot(emptyClick);
						stockFolded = false;
						yield return new WaitForSeconds(0.25f);
						movingStock = false;
					}
				} else {
					if (stockCalc > 0.05f && !movingStock && !stockFolded){
						movingStock = true;
						stock0.renderer.enabled = false;
						stock30OS.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock30OS.renderer.enabled = false;
						stock60OS.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock60OS.renderer.enabled = false;
						stock90OS.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock90OS.renderer.enabled = false;
						stock120OS.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock120OS.renderer.enabled = false;
						stock150OS.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock150OS.renderer.enabled = false;
						stock180.renderer.enabled = true;
						audio.PlayOneShot(emptyClick);
						stockFolded = true;
						yield return new WaitForSeconds(0.35f);
						movingStock = false;
					}
					
					if (stockCalc < 0.05f && !movingStock && stockFolded){
						movingStock = true;
						stock180.renderer.enabled = false;
						stock150OS.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock150OS.renderer.enabled = false;
						stock120OS.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock120OS.renderer.enabled = false;
						stock90OS.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock90OS.renderer.enabled = false;
						stock60OS.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock60OS.renderer.enabled = false;
						stock30OS.renderer.enabled = true;
						yield return new WaitForSeconds(0.033f);
						stock30OS.renderer.enabled = false;
						stock0.renderer.enabled = true;
						audio.PlayOneShot(emptyClick);
						stockFolded = false;
						yield return new WaitForSeconds(0.35f);
						movingStock = false;
					}
				}
			}
			
			//Slide
			if (hit.collider.name == "SlideControl"){	
				cameraControlScript.SetNavigate(false);
				
				// The first hit of a slide drag records X and Y as references.
				if (!slideOffsetCalc){
					slideOffset = hit.point.x;
					originalHity = hit.point.y;
					slideOffsetCalc = true;
					currentHity = originalHity;
				}
				
				currentHity = hit.point.y;
				
				//CheckHandleUp
				if (currentHity > originalHity && !handleUp){
					handleUp = true;
					slideInFirePosition = false;
					StartCoroutine(PushHandleUp());
				}
				
				//CheckHandleDown
				if (currentHity < originalHity && handleUp){
					handleUp = false;
					StartCoroutine(PushHandleDown());
					
					Transform slideTransform = slide.transform;
					float slideMeasurement = slideTransform.position.x;
					
					if (slideMeasurement > -0.155f){
						slideTransform.position = new Vector3(-0.14f, slideTransform.position.y, slideTransform.position.z);
						slideInFirePosition = true;						
					}
					
					if (slideMeasurement < -0.156f && slideMeasurement > -0.159f){
						slideTransform.position = new Vector3(-0.159f, slideTransform.position.y, slideTransform.position.z);
					}
					
				}
				
				
				//Slide Under Normal States
				if (handleUp){
					slideCalc = slideReturnPosition + (hit.point.x - slideOffset);
			
					if (slideCalc > -0.21f && slideCalc < originalSlideReturnPosition ){slide.transform.position = new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);}
					userSliding = true;
				} else {
					if (slideCalc < -0.159f){
						slideCalc = slideReturnPosition + (hit.point.x - slideOffset);
			
					if (slideCalc > -0.21f && slideCalc < originalSlideReturnPosition ){slide.transform.position = new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);}
					userSliding = true;
					}
				}
			}
        }
	}
	
	public virtual System.Collections.IEnumerator PushHandleUp(){
		// Deactivates the trigger collider while the handle is up, plays three handle frames 0.016
		// s apart, then updates the tutorial.
		triggerCollider.active = false;
		audio.PlayOneShot(slideUp);
		for (float handleFrameIndex = 1; handleFrameIndex <= 3; handleFrameIndex += 1){
			handle.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.0625f*handleFrameIndex),0));
			yield return new WaitForSeconds(0.016f);
		}
		handleMoving = false;
		if (!chambered){
			if (!hammerSoundHasTriggered){
				TutorialStep(2);
			}
		} else if (chamberedIsSpent){
			if (!hammerSoundHasTriggered){
				TutorialStep(2);
			}
		} else if (boltForward){
			TutorialStep(4);
		}
	}
	
	public virtual System.Collections.IEnumerator PushHandleDown(){
		// Reactivates the trigger collider and plays the handle frames back to 0; with the bolt
		// forward the tutorial shows step 5 for a live round and step 1 otherwise.
		triggerCollider.active = true;
		audio.PlayOneShot(slideDown);
		for (float handleFrameIndex = 3; handleFrameIndex >= 0; handleFrameIndex -= 1){
			handle.renderer.material.SetTextureOffset("_MainTex", new Vector2((0.0625f*handleFrameIndex),0));
			yield return new WaitForSeconds(0.016f);
		}
		handleMoving = false;
		if (boltForward){
		if (!chambered){
			TutorialStep(1);
		} else if (chamberedIsSpent){
			TutorialStep(1);
		} else {
			TutorialStep(5);
		}}
	}
	
	public virtual void TutorialStep(int newStep){
		
		// The step is recorded on every call, even with the tutorial off, but arrow coroutines and
		// the trigger fade-in start only while the tutorial is on; positions depend on viewNormal.
		tutorialStep = newStep;
		
		switch(tutorialStep){
			
			case 1:
				tutorialText.texture = tutorialStep1;
				TutorialArrow.enabled = false;
				
				// Y scale 0.0979 here and -0.0979 in step 4 flips the vertical arrow's direction.
				TutorialArrowVertical.transform.localScale = new Vector3(TutorialArrowVertical.transform.localScale.x, 0.0979f, TutorialArrowVertical.transform.localScale.z);
				
				if (viewNormal){
					TutorialArrowVertical.transform.position = new Vector3(0.2644f,
																			TutorialArrowVertical.transform.position.y,
																			TutorialArrowVertical.transform.position.z);
				} else {
					TutorialArrowVertical.transform.position = new Vector3(0.7027f,
																			TutorialArrowVertical.transform.position.y,
																			TutorialArrowVertical.transform.position.z);
				}
				
				TutorialArrowVertical.transform.position = new Vector3(TutorialArrowVertical.transform.position.x,
																		0.5883f,
																		TutorialArrowVertical.transform.position.z);
				
				arrowDestinationVertical = 0.73f;
				if (isTutorialOn){
					StartCoroutine(AnimateArrowVertical());
				}
				break;
			
			case 2:
				tutorialText.texture = tutorialStep2;
				TutorialArrowVertical.enabled = false;
				if (viewNormal){
					TutorialArrow.transform.localScale = new Vector3(0.0652f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
					TutorialArrow.transform.position = new Vector3(0.235f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
					arrowDestination = 0.05f;
				} else {
					TutorialArrow.transform.localScale = new Vector3(-0.0652f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
					TutorialArrow.transform.position = new Vector3(0.67f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
					arrowDestination = 0.9f;
				}
				if (isTutorialOn){
					StartCoroutine(AnimateArrow());
				}
				break;
			
			case 3:
				tutorialText.texture = tutorialStep3;
				TutorialArrowVertical.enabled = false;
				if (viewNormal){
					TutorialArrow.transform.localScale = new Vector3(-0.0652f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
					TutorialArrow.transform.position = new Vector3(0.05f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
					arrowDestination = 0.235f;
				} else {
					TutorialArrow.transform.localScale = new Vector3(0.0652f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
					TutorialArrow.transform.position = new Vector3(0.9f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
					arrowDestination = 0.67f;
				}
				if (isTutorialOn){
					StartCoroutine(AnimateArrow());
				}
				break;
			
			case 4:
				tutorialText.texture = tutorialStep4;
				TutorialArrow.enabled = false;
				
				TutorialArrowVertical.transform.localScale = new Vector3(TutorialArrowVertical.transform.localScale.x, -0.0979f, TutorialArrowVertical.transform.localScale.z);
				
				if (viewNormal){
					TutorialArrowVertical.transform.position = new Vector3(0.21f,
																			TutorialArrowVertical.transform.position.y,
																			TutorialArrowVertical.transform.position.z);
				} else {
					TutorialArrowVertical.transform.position = new Vector3(0.7f,
																			TutorialArrowVertical.transform.position.y,
																			TutorialArrowVertical.transform.position.z);
				}
				
				TutorialArrowVertical.transform.position = new Vector3(TutorialArrowVertical.transform.position.x,
																		0.6f,
																		TutorialArrowVertical.transform.position.z);
				
				arrowDestinationVertical = 0.4099308f;
				if (isTutorialOn){
					StartCoroutine(AnimateArrowVertical());
				}
				if (TutorialTrigger.enabled){
					StartCoroutine(FadeOut(TutorialTrigger));
				}
				break;
			
			case 5:
				tutorialText.texture = tutorialStep5;
				TutorialArrow.enabled = false;
				TutorialArrowVertical.enabled = false;
				if (viewNormal){
					TutorialTrigger.transform.position = new Vector3(0.3209f, 0.5064f, -1f);
				} else {
					TutorialTrigger.transform.position = new Vector3(0.6853f, 0.5064f, -1f);
				}
				
				if (!TutorialTrigger.enabled && isTutorialOn){
					StartCoroutine(FadeIn(TutorialTrigger));
				}
				break;
			
			case 6:
				tutorialText.texture = tutorialStep6;
				TutorialArrow.enabled = false;
				TutorialArrowVertical.enabled = false;
				break;
			
			case 7:
				tutorialText.texture = tutorialStep7;
				TutorialArrow.enabled = false;
				TutorialArrowVertical.enabled = false;
				break;
		}
	}
	
	public virtual System.Collections.IEnumerator FadeIn(GUITexture fadeIn){
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0);
		fadeIn.enabled = true;
		// Raises alpha from 0 by 0.025 each frame, about 20 frames, then fixes it at 0.5.
		for (float i = 0; i < 0.5f; i += 0.025f) 
	    {
	      fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, i);
	      yield return null;
	    }
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.5f);
	}
	
	public virtual System.Collections.IEnumerator FadeOut(GUITexture fadeOut){
		// Lowers alpha from 0.5 by 0.025 each frame, then disables the texture and restores alpha
		// to 0.5.
		for (float i = 0.5f; i > 0; i -= 0.025f) 
	    {
	      fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, i);
	      yield return null;
	    }
		fadeOut.enabled = false;
		fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, 0.5f);
	}
	
	public virtual void Main(){
		
		// Looks up the camera control on the main camera and the animation script on the muzzle
		// flash, and hides the flash until Flash activates it.
		cameraControlScript = mainCamera.GetComponent(typeof(AwpCameraControl)) as AwpCameraControl;
		
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
		
	}
	
}//End Script
