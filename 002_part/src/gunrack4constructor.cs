/*
 * Runs a paged gun-rack menu. Each frame it either eases a row of page transforms so the page at
 * currentPage comes to rest at its x, or, while a drag or store scroll is under way, watches that
 * page's x and steps currentPage by one when it strays 0.05 past rest; pages are -1 for the sale
 * page, 0 for the title page and 1 to 24 for gun pages. Before the menu opens, releases walk
 * through the disclaimer, an optional opening ad and the title screen. On a later release, a
 * physics ray names the collider it hit, and a gun button writes its level name to PlayerPrefs
 * under LoadLevel and loads the Loading scene, once the page has settled and its pack flag is set.
 * Awake must run Main so the cached transforms exist before the first Update moves them, and the
 * settle step of each page move is what raises loadGunCheck, so taps made during movement do
 * nothing.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class gunrack4constructor : MonoBehaviour
{
	// The rack's fields, declared once for all six files from how they are read and set. Objects,
	// textures and sounds are the scene's; the numbers are the layout that SlideTouch and the page
	// moves assume: pages one unit apart, each resting at x 0.5 when it is shown.
	public GameObject[] GUIScreens;
	public GameObject[] GunPages;
	/// <summary>
	/// The in-menu title graphic. It is hidden while the opening ad shows, and turned back on when
	/// the disclaimer, the ad's continue button or the title tap gives way to the menu.
	/// </summary>
	public GUITexture GUIScreenTitle;
	/// <summary>
	/// Full-screen title backdrop whose texture swaps between GUIScreenTitleTexture and
	/// GUIScreenTitleAdvertisementTexture; its object is switched off once the title screen is
	/// tapped through.
	/// </summary>
	public GUITexture GUIScreenInitialTitle;
	public GUITexture GUIScreenSneakPeek;
	/// <summary>
	/// Backdrop that is active only on the opening-ad path; each time it is hidden, its texture is
	/// also set to emptyTex.
	/// </summary>
	public GUITexture GUIScreenAdvertisementBG;
	/// <summary>
	/// Navigation arrows. The sale page's settle and the slide steps onto pages 23 and 24 turn them
	/// off; the title page's settle turns them on, and so does a handled release while currentPage
	/// is 0 to 23.
	/// </summary>
	public GUITexture GUITextureNavArrows;
	/// <summary>
	/// The tap prompt. It is hidden while the opening ad shows and once the menu opens, and it is
	/// given touchScreenEnter when the disclaimer leads straight to the title.
	/// </summary>
	public GUITexture GUITextureTouchScreen;
	/// <summary>
	/// After each press of the audio collider it shows audioOnTexture or audioOffTexture, matching
	/// audioIsOn.
	/// </summary>
	public GUITexture audioButton;
	/// <summary>
	/// Hit-tested against the mouse position on a release made on the ad screen; a hit returns to
	/// the title screen.
	/// </summary>
	public GUITexture adContinueGUI;
	/// <summary>
	/// Hit-tested on the same release as adContinueGUI; a hit opens adLinkString. Both tests run on
	/// one release, so a point inside both areas does both.
	/// </summary>
	public GUITexture adLinkGUI;
	public string adLinkString;
	/// <summary>
	/// Assigned to the ad backdrop whenever that backdrop is hidden.
	/// </summary>
	public Texture emptyTex;
	public Texture GUIScreenTitleTexture;
	public Texture GUIScreenTitleAdvertisementTexture;
	public Texture touchScreenEnter;
	public Texture audioOnTexture;
	public Texture audioOffTexture;
	public Texture navPosition0, navPosition1, navPosition2, navPosition3, navPosition4, navPosition5, navPosition6, navPosition7,
		navPosition8, navPosition9, navPosition10, navPosition11, navPosition12, navPosition13, navPosition14, navPosition15,
		navPosition16, navPosition17, navPosition18, navPosition19, navPosition20, navPosition21, navPosition22, navPosition23, navPosition24;
	/// <summary>
	/// Parent of the title-page objects. It is activated with all its children when the title is
	/// tapped through, and it is broadcast ActivateButton on each release handled while
	/// itunesLoader is inactive.
	/// </summary>
	public GameObject titleObjects;
	/// <summary>
	/// Enabled with all its children when the opening ad starts, and disabled when the ad's
	/// continue button is hit.
	/// </summary>
	public GameObject openingAdObjects;
	public GameObject whatsNewButton;
	/// <summary>
	/// While this object is active, Update skips all hold and release handling: no slides, no
	/// clicks, no reset of the slide flags and no ActivateButton messages. The Escape key is still
	/// read.
	/// </summary>
	public GameObject itunesLoader;
	public GameObject inAppParent;
	/// <summary>
	/// On page 0 its y is eased toward the rest height of the selected in-app stop, and that y
	/// drives the scroll bar's height.
	/// </summary>
	public Transform inAppParentTransform;
	/// <summary>
	/// Only its y is written, taken from the parent's y through the formula at the end of the page
	/// 0 branch.
	/// </summary>
	public Transform inAppScrollBarTransform;
	public GameObject inAppButtonAllied, inAppButtonAxis, inAppButtonHeavy, inAppButtonSwat, inAppButtonModern, inAppButtonSpecial,
		inAppButtonMafia, inAppButtonPistol, inAppButtonWestern, inAppButtonMercenary, inAppButtonOverwatch, inAppButtonCoastGuard,
		inAppButtonSpecialsPage;
	/// <summary>
	/// Each lock receives ActivateButton on each handled release. The mercenary, overwatch and
	/// coastguard pairs also receive it when the title screen is tapped through.
	/// </summary>
	public GameObject alliedLock, axisLock, heavyLock1, heavyLock2, swatLock, modernLock1, modernLock2, specialLock, mafiaLock,
		pistolLock, westernLock1, westernLock2, mercenaryLock1, mercenaryLock2, overwatchLock1, overwatchLock2, coastguardLock1,
		coastguardLock2;
	public GameObject[] sixPackOneRestore;
	public GameObject[] sixPackTwoRestore;
	public GameObject[] allAccessRestore;
	/// <summary>
	/// While its delayLobbyLock flag is true, the offers, virtual goods, encyclopaedia and
	/// quick-link colliders do nothing; the audio, book, coin and gun buttons do not check it.
	/// </summary>
	public LobbyLockScript lobbyLock;
	public TapjoyListener TapjoyListener;
	/// <summary>
	/// Its text is switched on when the menu opens from the title screen.
	/// </summary>
	public GUIText coinText;
	public GUIText newsObject;
	public GUIText textVersionNumber;
	public Font newsNormalFont;
	public Font newsSmallFont;
	public Material greyFontMaterial;
	public Material yellowFontMaterial;
	/// <summary>
	/// Carries the menu music. AudioTheme replaces its clip by name, and the audio collider pauses
	/// or plays it.
	/// </summary>
	public AudioSource menuSound;
	/// <summary>
	/// Looping music for the opening ad: started when the ad appears and stopped by the ad's
	/// continue button.
	/// </summary>
	public AudioSource advertisementLoopSource;
	public AudioClip titleScreenSound;
	public AudioClip disclaimerScreenSound1;
	public AudioClip gunSelectedSound;

	/// <summary>
	/// Rest x of the sale page, page -1. The sale page eases toward it, is snapped exactly onto it
	/// when it settles, and steps forward once it is dragged 0.05 left of it.
	/// </summary>
	public float originalSalePos = 0.5f;
	/// <summary>
	/// Rest x of the title page, page 0. The page settles within 0.01 of this value, and its two
	/// slide thresholds sit 0.05 either side: 0.45 and 0.55 with the default.
	/// </summary>
	public float originalTitlePos = 0.5f;
	/// <summary>
	/// Rest x of a gun page. Settles snap the shown page to this value, the previous page to its
	/// negative and the next page to this value again, so with 0.5 the previous page lands at -0.5.
	/// </summary>
	public float originalGunPos = 0.5f;
	/// <summary>
	/// Every eased page is driven toward this y, so a page knocked off its row height returns to it
	/// while moving.
	/// </summary>
	public float originalVerticalPos = 0.5f;
	/// <summary>
	/// The y that titleObjectsTransform is driven to while pages -1, 0 and 1 ease.
	/// </summary>
	public float parentOriginalYPos = 0f;
	/// <summary>
	/// Push given to some neighbour pages. A neighbour's Lerp target is its own x plus this value,
	/// so the target moves with it, and each frame it travels Time.deltaTime*25 times this value:
	/// about 0.42 at 60 fps with the default 1.
	/// </summary>
	public float guiscrollMovementX = 1f;
	/// <summary>
	/// Plays the same role as guiscrollMovementX for the other neighbour lines; which of the two a
	/// page uses varies, and with both at 1 the pushes match.
	/// </summary>
	public float guiTotalOffset = 1f;
	/// <summary>
	/// Extra push added to page 1's target, used only on the page 0 branch taken when this object
	/// is named TopCamera.
	/// </summary>
	public float guiOffsetX = 0f;
	/// <summary>
	/// Push used for the title objects while the sale page eases, and for the title page itself
	/// while page 1 eases.
	/// </summary>
	public float titleObjectMoveOffset = 1f;
	/// <summary>
	/// Extra shift left for the previous page when pages 3, 4 and 5 settle. With rest 0.5 and this
	/// at 0, that page lands at -0.5; with 0.2 it lands at -0.7.
	/// </summary>
	public float secondButtonMovementOffset = 0f;
	/// <summary>
	/// Maximum length of the release ray: colliders more than 51 units from the camera along the
	/// ray are not hit.
	/// </summary>
	public float rayDistance = 51f;
	/// <summary>
	/// Subtracted from the parent's y in the scroll-bar formula. The default equals the rest height
	/// of stop 11, so that stop puts the bar at its top bound.
	/// </summary>
	public float scrollingLowerBounds = 0.01f;
	/// <summary>
	/// Its default matches the rest height of stop 0, 2.1, the top of the in-app travel.
	/// </summary>
	public float scrollingUpperBounds = 2.1f;
	/// <summary>
	/// x is the lowest and y the highest height the scroll bar is clamped to.
	/// </summary>
	public Vector2 inAppScrollBarBounds = new Vector2(0f, 1f);
	/// <summary>
	/// Per-second Lerp factor for the in-app parent; at 60 fps, 25 closes about 0.42 of the
	/// remaining gap each frame.
	/// </summary>
	public float inAppMovementSmoothing = 25f;
	public float scrollBarMultiplier = 1f;
	public float timeBetweenStopNumbers = 3f;
	/// <summary>
	/// The default 11 equals the highest stop handled by the easing ladder in Update.
	/// </summary>
	public int highestInAppStopNumber = 11;
	public int highestProductStopNumber;
	public int maxHouseAdsAllowed;
	public bool showSneakPeekScreen;
	/// <summary>
	/// Not read by Update; it sits beside showSneakPeekScreen as a page number.
	/// </summary>
	public int sneakPeekScreenNumber = 24;

	/// <summary>
	/// The shown page: -1 for the sale page, 0 for the title page and 1 to 24 for the gun pages
	/// Update eases. Each slide step moves it by exactly one and writes it to PlayerPrefs under
	/// CurrentPageMemory.
	/// </summary>
	public int currentPage;
	public int currentGunPage;
	public int previousPage;
	/// <summary>
	/// Set while a page travels to rest and cleared by the settle step, which also raises
	/// loadGunCheck. While it is true, the in-app easing on page 0 is held back.
	/// </summary>
	public bool movingPages;
	/// <summary>
	/// While it is true the settle steps are skipped: pages keep easing, but movingPages and
	/// loadGunCheck stay as they are.
	/// </summary>
	public bool ChangingGunPage;
	/// <summary>
	/// Set on each slide step, together with the start of ChangeGunPage.
	/// </summary>
	public bool gunPageChanged;
	/// <summary>
	/// While this flag, inAppScrolling or productScrolling is set, Update checks the slide
	/// thresholds instead of easing. A handled release clears all three.
	/// </summary>
	public bool userSliding;
	/// <summary>
	/// When it is false, a held press still records mouseX and mouseY but does not call SlideTouch.
	/// </summary>
	public bool canSlide = true;
	public bool slideOffsetCalc;
	public float slideOffset;
	public float slideCalc;
	public float mouseX;
	public float mouseY;
	public Vector3 fingerPos;
	public Vector2 originalTouchLocation;
	public float currentTouchLocationX;
	public float currentTouchLocationY;
	/// <summary>
	/// Must be true together with loadGunCheck for a release to act on a collider. Each handled
	/// release sets it true after the clicks are read, and ActivateLoadGun sets it as well.
	/// </summary>
	public bool loadGun;
	public bool loadGunCheck = true;	// open: the page that Start places at rest has no settle to open it
	public bool delayInput;
	/// <summary>
	/// The three screen flags. While any of them is true, Update skips paging and treats a release
	/// as a tap on the disclaimer, the opening ad or the title.
	/// </summary>
	public bool isTitleScreen;
	public bool isDisclaimerScreen;
	public bool isAdvertisementScreen;
	/// <summary>
	/// The opening ad needs this flag and isGoogleProject both set; the flag is cleared as soon as
	/// the ad shows, so the ad appears once for each time the flag is set.
	/// </summary>
	public bool showStartAd;
	public bool isGoogleProject;
	public string obbVersionNumber;
	/// <summary>
	/// Saved under MenuSound, 1 for on and 0 for off, whenever the audio collider is pressed.
	/// </summary>
	public bool audioIsOn;
	public bool firstLaunch = true;
	public bool firstLoad;
	public int coins;
	public bool gettingPoints;
	public bool coinDisplayAnimating;
	public bool coinDisplayShown;
	/// <summary>
	/// Like userSliding, it suspends all easing, both page and store, until the next handled
	/// release clears it.
	/// </summary>
	public bool inAppScrolling;
	public bool inAppScrollingBar;
	public bool inAppsMoving;
	/// <summary>
	/// Chooses the in-app rest height on page 0. Stop n rests at 2.1 - 0.19*n, so stop 0 rests at
	/// 2.1, stop 5 at 1.15 and stop 11 at 0.01; values outside 0 to 11 leave the parent where it
	/// is.
	/// </summary>
	public int inAppScrollingStopNumber;
	public float inAppParentPosition;
	/// <summary>
	/// Half of the divisor in the scroll-bar formula: the bar moves by the change in the parent's y
	/// divided by twice this value.
	/// </summary>
	public float inAppParentMaxMovement;
	public float scrollPositionLastFrame;
	public float scrollVelocity;
	/// <summary>
	/// A third flag that, like userSliding, switches Update from easing to slide checks until a
	/// release clears it.
	/// </summary>
	public bool productScrolling;
	public bool productsMoving;
	public int productScrollingStopNumber;
	public bool autoScrollHold;
	/// <summary>
	/// While it is true, the in-app parent is not eased and the scroll bar is not updated, even
	/// when the pages are at rest.
	/// </summary>
	public bool autoScrollHoldPurchase;
	/// <summary>
	/// Pack ownership. Where a page or button needs a pack whose flag is false, the code reads the
	/// PlayerPrefs key made of test plus the pack name and sets the flag if that key holds 1; no
	/// line in Update clears a flag once set.
	/// </summary>
	public bool hasAlliedWeaponPack, hasAxisWeaponPack, hasHeavyWeaponPack, hasSwatWeaponPack, hasModernWeaponPack, hasSpecialWeaponPack,
		hasMafiaWeaponPack, hasPistolWeaponPack, hasWesternWeaponPack, hasMercenaryWeaponPack, hasOverwatchWeaponPack, hasCoastGuardWeaponPack,
		hasHuntingWeaponPack, hasNavyWeaponPack, hasPirateWeaponPack, hasRailWeaponPack, hasSasWeaponPack, hasSpetsnaz1WeaponPack,
		hasUrbanWarfareWeaponPack, hasVietnam1WeaponPack, hasVietnam2WeaponPack;
	public System.Collections.Generic.Dictionary<string, string> dict;

	/// <summary>
	/// Cached page transforms: GUISaleTransform is page -1, GUITitleTransform is page 0 and
	/// GUInTransform is page n. titleObjectsTransform moves along with the first pages.
	/// </summary>
	Transform GUISaleTransform, GUITitleTransform, titleObjectsTransform, GUI1Transform, GUI2Transform, GUI3Transform, GUI4Transform,
		GUI5Transform, GUI6Transform, GUI7Transform, GUI8Transform, GUI9Transform, GUI10Transform, GUI11Transform, GUI12Transform,
		GUI13Transform, GUI14Transform, GUI15Transform, GUI16Transform, GUI17Transform, GUI18Transform, GUI19Transform, GUI20Transform,
		GUI21Transform, GUI22Transform, GUI23Transform, GUI24Transform;

	// Main() caches the pages' transforms that Start and Update move: run it on load, as the
	// other UnityScript behaviours do from Awake.
	public void Awake()
	{
		Main();
	}

	// The section's theme by name becomes the menu music, played where sound is on; a theme
	// that is already the menu music goes on without a restart.
	public virtual void AudioTheme(string theme)
	{
		// Clips are compared by name, so asking again for the theme already loaded keeps it
		// playing without a restart. Resources.Load looks the name up in the project's Resources
		// folders, and the as cast yields null if the asset is absent or is not an AudioClip.
		if(menuSound.clip.name != theme)
		{
			menuSound.clip = Resources.Load(theme, typeof(AudioClip)) as AudioClip;
			// With sound off the clip is still swapped, so a later press of the audio button plays
			// the new theme rather than the old one.
			if(audioIsOn)
			{
				menuSound.Play();
			}
		}
	}

	// Each page change clears loadGun and ends by starting this: the page's guns can be picked again.
	public virtual IEnumerator ActivateLoadGun()
	{
		// No yield comes before the break, so the whole body runs inside StartCoroutine and
		// loadGun is already true when the caller continues.
		loadGun = true;
		yield break;
	}
	/// <summary>
	/// Three passes run every frame, in this order: the screen-and-paging pass, the
	/// hold-and-release pass, and the Escape check. Easing uses Time.deltaTime*25, which
	/// Vector3.Lerp clamps to 1, so below 25 fps a page jumps straight to its target; at 60 fps a
	/// one-unit gap falls 1, 0.58, 0.34, 0.20, 0.12, 0.07, 0.04, 0.023, 0.013, 0.008 and is within
	/// the 0.01 settle window after nine frames.
	/// </summary>
	void Update()
	{
		//If it's not the disclaimer or title screen, do the normal page moving code etc
		if(!isTitleScreen && !isDisclaimerScreen && !isAdvertisementScreen)
		{
			//This is done to break it up into two stages, because the first stage is loading against the screen elements while the player
			//doesn't notice, giving it the illusion of load speed. The second part happens to make sure everything lines up correctly and
			//to give it a smooth effect.
			if(!userSliding && !inAppScrolling && !productScrolling)
			{
				// True for every page from -1 upward, so the only values this skips are those
				// below -1.
				if(currentPage >= 0 || currentPage == -1)
				{
	    			if(currentPage == -1)
	    			{
	    				// An exact comparison. After the settle snaps the page to rest, this
	    				// branch stops running until something moves the page again.
	    				if(GUISaleTransform.position.x != originalSalePos)
	    				{
	    					// The sale page eases toward a fixed point, while the title page and
	    					// title objects are pushed right toward targets that move along with
	    					// them.
	    					GUISaleTransform.position = Vector3.Lerp(GUISaleTransform.position,
	    						new Vector3(originalSalePos, originalVerticalPos, GUISaleTransform.position.z), Time.deltaTime * 25);
	    					GUITitleTransform.position = Vector3.Lerp(GUITitleTransform.position,
	    					   	new Vector3(GUITitleTransform.position.x + guiTotalOffset, originalVerticalPos, GUITitleTransform.position.z), Time.deltaTime * 25);
	    					titleObjectsTransform.position = Vector3.Lerp(titleObjectsTransform.position,
	    					   	new Vector3(titleObjectsTransform.position.x + titleObjectMoveOffset, parentOriginalYPos, titleObjectsTransform.position.z), Time.deltaTime * 25);

	    					// A settle needs a move in progress and no gun-page change under way;
	    					// otherwise the pages keep easing without being snapped.
	    					if(movingPages == true && ChangingGunPage == false)
	    					{
	    						//The offset should be near 0 (within 0.01f), so do the final movement check
	    						if(Mathf.Abs(GUISaleTransform.position.x - originalSalePos) <= 0.01f)
	    						{
	    							movingPages = false;
	    							// The sale page hides the arrows; the title page's settle
	    							// turns them back on.
	    							GUITextureNavArrows.guiTexture.enabled = false;

	    							//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
	    							loadGunCheck = true;

	    							//Move the sale box into the middle - exactly dead center
	    							float temp = originalSalePos;
	    							// Lerp only approaches its target, so the page is set exactly
	    							// to rest, and the exact comparison above then stops the
	    							// branch. The title page and title objects are not snapped
	    							// here and stay wherever the easing left them.
	    							Vector3 temptrans = GUISaleTransform.position;
	    							GUISaleTransform.position = new Vector3(temp, temptrans.y, temptrans.z);
	    						}
	    					}
	    				}
	    			}
		    		else if(currentPage == 0)
		    		{
						// Kept so this object's name can choose between two easings for page 1.
						GameObject thisObject = gameObject;
		    			//Move onto the first page
		    			if(GUITitleTransform.position.x != originalTitlePos)
		    			{
							//Minimotor moves with angle 1
							if(thisObject.name == "TopCamera")
							{
								// The sale page is pushed left by guiscrollMovementX each step,
								// while the title page eases to rest and the title objects ease to
								// x 0.
								GUISaleTransform.position = Vector3.Lerp(GUISaleTransform.position,
	    							new Vector3(GUISaleTransform.position.x - guiscrollMovementX, originalVerticalPos, GUISaleTransform.position.z), Time.deltaTime * 25);
								GUITitleTransform.position = Vector3.Lerp(GUITitleTransform.position,
				    				new Vector3(originalTitlePos, originalVerticalPos, GUITitleTransform.position.z), Time.deltaTime * 25);
		    					titleObjectsTransform.position = Vector3.Lerp(titleObjectsTransform.position,
		    					   	new Vector3(0, parentOriginalYPos, titleObjectsTransform.position.z), Time.deltaTime * 25);
								// With the defaults 1 and 0, this push equals the other branch's
								// push of 1.
								GUI1Transform.position = Vector3.Lerp(GUI1Transform.position,
		    						new Vector3(GUI1Transform.position.x + guiscrollMovementX + guiOffsetX, originalVerticalPos, GUI1Transform.position.z), Time.deltaTime * 25);
							}
							else//Other games that move with angle 2
							{
		    					GUISaleTransform.position = Vector3.Lerp(GUISaleTransform.position,
		    							new Vector3(GUISaleTransform.position.x - guiscrollMovementX, originalVerticalPos, GUISaleTransform.position.z), Time.deltaTime * 25);
		    					GUITitleTransform.position = Vector3.Lerp(GUITitleTransform.position,
		    					   	new Vector3(originalTitlePos, originalVerticalPos, GUITitleTransform.position.z), Time.deltaTime * 25);
		    					titleObjectsTransform.position = Vector3.Lerp(titleObjectsTransform.position,
		    					   	new Vector3(0, parentOriginalYPos, titleObjectsTransform.position.z), Time.deltaTime * 25);
		    					GUI1Transform.position = Vector3.Lerp(GUI1Transform.position,
		    					   	new Vector3(GUI1Transform.position.x + guiTotalOffset, originalVerticalPos, GUI1Transform.position.z), Time.deltaTime * 25);
		    				}

		    				// The settle test reads only the title page's gap; its neighbours are
		    				// placed by the snaps that follow.
		    				if(movingPages == true && ChangingGunPage == false)
			    			{
			    				//The offset should be near 0 (within 0.01f), so do the final movement check
			    				if(Mathf.Abs(GUITitleTransform.position.x - originalTitlePos) <= 0.01f)
			    				{
			    					movingPages = false;
			    					// Unlike the sale page, the title page shows the arrows when
			    					// it settles.
			    					GUITextureNavArrows.guiTexture.enabled = true;

			    					//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
			    					loadGunCheck = true;

			    					//Move the title box into the middle - exactly dead center
			    					float temp = originalTitlePos;
			    					Vector3 temptrans = GUITitleTransform.position;
			    					// The title page is set exactly to rest, x 0.5 with the
			    					// default.
			    					GUITitleTransform.position = new Vector3(temp, temptrans.y, temptrans.z);

			    					//Move the other gun into place
			    					temp = originalGunPos;
			    					Vector3 temptrans2 = GUI1Transform.position;
			    					// Page 1 is set to originalGunPos, the same x a shown gun page
			    					// rests at.
			    					GUI1Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

			    					//Move the previous sale box into place
			    					temp = -originalGunPos;
			    					Vector3 temptrans3 = GUISaleTransform.position;
			    					// The sale page goes to the negative of originalGunPos, not of
			    					// originalSalePos: -0.5 with the defaults.
			    					GUISaleTransform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

									//The title objects need to be stopped and returned to zero
									temp = 0;
									Vector3 temptrans5 = titleObjectsTransform.position;
									// The title objects are set to x 0, the value they were easing
									// toward.
									titleObjectsTransform.position = new Vector3(temp, temptrans5.y, temptrans5.z);
			    				}
			    			}
		    			}
		    			else
		    			{
							//The sale button should return to the middle exactly
							if(movingPages == true)
				    			movingPages = false;
		    			}
		    			
						//Disabled in-app scrolling during the loading process. The immediate stop should correct any bugs and let
						//the player get on with the game.
						if(!movingPages && autoScrollHoldPurchase == false)
						{
							//Represents the in app gui selected
							int tempSelectedStoreItem = inAppScrollingStopNumber;

							// The store block runs on page 0 whether or not the title page is at
							// rest, but only once movingPages is clear and no purchase hold is
							// set. Stop n from 0 to 11 rests at 2.1 - 0.19*n; stop 11 is the
							// lowest, at 0.01.
							if(tempSelectedStoreItem == 11)
							{
								// An exact comparison. Once the parent is snapped the easing
								// stops; while inAppsMoving is false no snap happens, and the Lerp
								// keeps easing on each frame this branch runs.
								if(inAppParentTransform.position.y != 0.01f)
								{
									// Only y changes; x and z are carried over.
									inAppParentTransform.position = new Vector3(inAppParentTransform.position.x,
										Mathf.Lerp(inAppParentTransform.position.y,
											0.01f,
											Time.deltaTime * inAppMovementSmoothing),
										inAppParentTransform.position.z);

									//Small offset to line it up properly
									if(inAppsMoving == true)
									{
										// Within 0.001 of the target, the parent is set exactly to
										// it and inAppsMoving is cleared, which ends the easing
										// for this stop.
										if(Mathf.Abs(inAppParentTransform.position.y - 0.01f) < 0.001f)
										{
											inAppsMoving = false;

											float temp = 0.01f;
											Vector3 temptrans = inAppParentTransform.position;
											inAppParentTransform.position = new Vector3(temptrans.x, temp, temptrans.z);
										}
									}
								}
							}
							else if(tempSelectedStoreItem == 10)
							{
								// Stop 10: 2.1 - 0.19*10 = 0.2.
								if(inAppParentTransform.position.y != 0.2f)
								{
									inAppParentTransform.position = new Vector3(inAppParentTransform.position.x,
										Mathf.Lerp(inAppParentTransform.position.y,
											0.2f,
											Time.deltaTime * inAppMovementSmoothing),
										inAppParentTransform.position.z);

									//Small offset to line it up properly
									if(inAppsMoving == true)
									{
										// The same 0.001 snap window is used for all twelve stops.
										if(Mathf.Abs(inAppParentTransform.position.y - 0.2f) < 0.001f)
										{
											inAppsMoving = false;
											
											float temp = 0.2f;
											Vector3 temptrans = inAppParentTransform.position;
											inAppParentTransform.position = new Vector3(temptrans.x, temp, temptrans.z);
										}
									}
								}
							}
							else if(tempSelectedStoreItem == 9)
							{
								// Stop 9: 2.1 - 1.71 = 0.39.
								if(inAppParentTransform.position.y != 0.39f)
								{
									inAppParentTransform.position = new Vector3(inAppParentTransform.position.x,
										Mathf.Lerp(inAppParentTransform.position.y,
											0.39f,
											Time.deltaTime * inAppMovementSmoothing),
										inAppParentTransform.position.z);

									//Small offset to line it up properly
									if(inAppsMoving == true)
									{
										if(Mathf.Abs(inAppParentTransform.position.y - 0.39f) < 0.001f)
										{
											inAppsMoving = false;
											
											float temp = 0.39f;
											Vector3 temptrans = inAppParentTransform.position;
											inAppParentTransform.position = new Vector3(temptrans.x, temp, temptrans.z);
										}
									}
								}
							}
							else if(tempSelectedStoreItem == 8)
							{
								// Stop 8: 2.1 - 1.52 = 0.58.
								if(inAppParentTransform.position.y != 0.58f)
								{
									inAppParentTransform.position = new Vector3(inAppParentTransform.position.x,
										Mathf.Lerp(inAppParentTransform.position.y,
											0.58f,
											Time.deltaTime * inAppMovementSmoothing),
										inAppParentTransform.position.z);

									//Small offset to line it up properly
									if(inAppsMoving == true)
									{
										if(Mathf.Abs(inAppParentTransform.position.y - 0.58f) < 0.001f)
										{
											inAppsMoving = false;
											
											float temp = 0.58f;
											Vector3 temptrans = inAppParentTransform.position;
											inAppParentTransform.position = new Vector3(temptrans.x, temp, temptrans.z);
										}
									}
								}
							}
							else if(tempSelectedStoreItem == 7)
							{
								// Stop 7: 2.1 - 1.33 = 0.77.
								if(inAppParentTransform.position.y != 0.77f)
								{
									inAppParentTransform.position = new Vector3(inAppParentTransform.position.x,
										Mathf.Lerp(inAppParentTransform.position.y,
											0.77f,
											Time.deltaTime * inAppMovementSmoothing),
										inAppParentTransform.position.z);

									//Small offset to line it up properly
									if(inAppsMoving == true)
									{
										if(Mathf.Abs(inAppParentTransform.position.y - 0.77f) < 0.001f)
										{
											inAppsMoving = false;
											
											float temp = 0.77f;
											Vector3 temptrans = inAppParentTransform.position;
											inAppParentTransform.position = new Vector3(temptrans.x, temp, temptrans.z);
										}
									}
								}
							}
							else if(tempSelectedStoreItem == 6)
							{
								// Stop 6: 2.1 - 1.14 = 0.96.
								if(inAppParentTransform.position.y != 0.96f)
								{
									inAppParentTransform.position = new Vector3(inAppParentTransform.position.x,
										Mathf.Lerp(inAppParentTransform.position.y,
											0.96f,
											Time.deltaTime * inAppMovementSmoothing),
										inAppParentTransform.position.z);

									//Small offset to line it up properly
									if(inAppsMoving == true)
									{
										if(Mathf.Abs(inAppParentTransform.position.y - 0.96f) < 0.001f)
										{
											inAppsMoving = false;
											
											float temp = 0.96f;
											Vector3 temptrans = inAppParentTransform.position;
											inAppParentTransform.position = new Vector3(temptrans.x, temp, temptrans.z);
										}
									}
								}
							}
							else if(tempSelectedStoreItem == 5)
							{
								// Stop 5: 2.1 - 0.95 = 1.15.
								if(inAppParentTransform.position.y != 1.15f)
								{
									inAppParentTransform.position = new Vector3(inAppParentTransform.position.x,
										Mathf.Lerp(inAppParentTransform.position.y,
											1.15f,
											Time.deltaTime * inAppMovementSmoothing),
										inAppParentTransform.position.z);

									//Small offset to line it up properly
									if(inAppsMoving == true)
									{
										if(Mathf.Abs(inAppParentTransform.position.y - 1.15f) < 0.001f)
										{
											inAppsMoving = false;
											
											float temp = 1.15f;
											Vector3 temptrans = inAppParentTransform.position;
											inAppParentTransform.position = new Vector3(temptrans.x, temp, temptrans.z);
										}
									}
								}
							}
							else if(tempSelectedStoreItem == 4)
							{
								// Stop 4: 2.1 - 0.76 = 1.34.
								if(inAppParentTransform.position.y != 1.34f)
								{
									inAppParentTransform.position = new Vector3(inAppParentTransform.position.x,
										Mathf.Lerp(inAppParentTransform.position.y,
											1.34f,
											Time.deltaTime * inAppMovementSmoothing),
										inAppParentTransform.position.z);

									//Small offset to line it up properly
									if(inAppsMoving == true)
									{
										if(Mathf.Abs(inAppParentTransform.position.y - 1.34f) < 0.001f)
										{
											inAppsMoving = false;
											
											float temp = 1.34f;
											Vector3 temptrans = inAppParentTransform.position;
											inAppParentTransform.position = new Vector3(temptrans.x, temp, temptrans.z);
										}
									}
								}
							}
							else if(tempSelectedStoreItem == 3)
							{
								// Stop 3: 2.1 - 0.57 = 1.53.
								if(inAppParentTransform.position.y != 1.53f)
								{
									inAppParentTransform.position = new Vector3(inAppParentTransform.position.x,
										Mathf.Lerp(inAppParentTransform.position.y,
											1.53f,
											Time.deltaTime * inAppMovementSmoothing),
										inAppParentTransform.position.z);

									//Small offset to line it up properly
									if(inAppsMoving == true)
									{
										if(Mathf.Abs(inAppParentTransform.position.y - 1.53f) < 0.001f)
										{
											inAppsMoving = false;
											
											float temp = 1.53f;
											Vector3 temptrans = inAppParentTransform.position;
											inAppParentTransform.position = new Vector3(temptrans.x, temp, temptrans.z);
										}
									}
								}
							}
							else if(tempSelectedStoreItem == 2)
							{
								// Stop 2: 2.1 - 0.38 = 1.72.
								if(inAppParentTransform.position.y != 1.72f)
								{
									inAppParentTransform.position = new Vector3(inAppParentTransform.position.x,
										Mathf.Lerp(inAppParentTransform.position.y,
											1.72f,
											Time.deltaTime * inAppMovementSmoothing),
										inAppParentTransform.position.z);

									//Small offset to line it up properly
									if(inAppsMoving == true)
									{
										if(Mathf.Abs(inAppParentTransform.position.y - 1.72f) < 0.001f)
										{
											inAppsMoving = false;
											
											float temp = 1.72f;
											Vector3 temptrans = inAppParentTransform.position;
											inAppParentTransform.position = new Vector3(temptrans.x, temp, temptrans.z);
										}
									}
								}
							}
							else if(tempSelectedStoreItem == 1)
							{
								// Stop 1: 2.1 - 0.19 = 1.91.
								if(inAppParentTransform.position.y != 1.91f)
								{
									inAppParentTransform.position = new Vector3(inAppParentTransform.position.x,
										Mathf.Lerp(inAppParentTransform.position.y,
											1.91f,
											Time.deltaTime * inAppMovementSmoothing),
										inAppParentTransform.position.z);

									//Small offset to line it up properly
									if(inAppsMoving == true)
									{
										if(Mathf.Abs(inAppParentTransform.position.y - 1.91f) < 0.001f)
										{
											inAppsMoving = false;
											
											float temp = 1.91f;
											Vector3 temptrans = inAppParentTransform.position;
											inAppParentTransform.position = new Vector3(temptrans.x, temp, temptrans.z);
										}
									}
								}
							}
							else if(tempSelectedStoreItem == 0)
							{
								// Stop 0 rests at 2.1, the highest height, equal to the default of
								// scrollingUpperBounds.
								if(inAppParentTransform.position.y != 2.1f)
								{
									inAppParentTransform.position = new Vector3(inAppParentTransform.position.x,
										Mathf.Lerp(inAppParentTransform.position.y,
											2.1f,
											Time.deltaTime * inAppMovementSmoothing),
										inAppParentTransform.position.z);

									//Small offset to line it up properly
									if(inAppsMoving == true)
									{
										if(Mathf.Abs(inAppParentTransform.position.y - 2.1f) < 0.001f)
										{
											inAppsMoving = false;
											
											float temp = 2.1f;
											Vector3 temptrans = inAppParentTransform.position;
											inAppParentTransform.position = new Vector3(temptrans.x, temp, temptrans.z);
										}
									}
								}
							}

							// The bar's height is the top bound minus the parent's travel above
							// scrollingLowerBounds, divided by twice inAppParentMaxMovement, then
							// clamped to the bounds. With bounds 0 and 1, lower bound 0.01 and
							// maximum movement 1.045: stop 11 (0.01) gives 1, stop 0 (2.1) gives 1
							// - 2.09/2.09 = 0, and stop 5 (1.15) gives 1 - 1.14/2.09, about 0.45.
							inAppScrollBarTransform.position = new Vector3(
							inAppScrollBarTransform.position.x, Mathf.Clamp(inAppScrollBarBounds.y - ((inAppParentTransform.position.y - scrollingLowerBounds) /
								(inAppParentMaxMovement * 2)),
								inAppScrollBarBounds.x,
								inAppScrollBarBounds.y),
								inAppScrollBarTransform.position.z);
						}
		    		}
		    		else if(currentPage == 1)
		    		{
		    			//Move onto the first page
		    			if(GUI1Transform.position.x != originalGunPos)
		    			{
							// While page 1 comes in, the title page is pushed by
							// titleObjectMoveOffset and the title objects by guiscrollMovementX;
							// page 1 eases to rest and page 2 is pushed by guiTotalOffset.
							GUITitleTransform.position = Vector3.Lerp(GUITitleTransform.position,
	    							new Vector3(GUITitleTransform.position.x + titleObjectMoveOffset, originalVerticalPos, GUITitleTransform.position.z), Time.deltaTime * 25);

							titleObjectsTransform.position = Vector3.Lerp(titleObjectsTransform.position,
									new Vector3(titleObjectsTransform.position.x + guiscrollMovementX, parentOriginalYPos, titleObjectsTransform.position.z), Time.deltaTime * 25);

	    					GUI1Transform.position = Vector3.Lerp(GUI1Transform.position,
	    						new Vector3(originalGunPos, originalVerticalPos, GUI1Transform.position.z), Time.deltaTime * 25);
							GUI2Transform.position = Vector3.Lerp(GUI2Transform.position,
						   		new Vector3(GUI2Transform.position.x + guiTotalOffset, originalVerticalPos, GUI2Transform.position.z), Time.deltaTime * 25);

			    			// The same settle gate as the other pages: a move in progress and no
			    			// gun-page change.
			    			if(movingPages == true && ChangingGunPage == false)
			    			{
			    				//The offset should be near 0 (within 0.01f), so do the final movement check
			    				if(Mathf.Abs(GUI1Transform.position.x - originalGunPos) <= 0.01f)
			    				{
			    					movingPages = false;

			    					//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
			    					loadGunCheck = true;

			    					//Move the title box into the middle - exactly dead center
			    					float temp = originalGunPos;
			    					Vector3 temptrans = GUI1Transform.position;
			    					// Page 1 is set exactly to rest once it is within 0.01.
			    					GUI1Transform.position = new Vector3(temp, temptrans.y, temptrans.z);

			    					//Move the previous gun into place
			    					temp = -originalTitlePos;
			    					Vector3 temptrans2 = GUITitleTransform.position;
			    					// The title page goes to the negative of originalTitlePos,
			    					// -0.5 with the default.
			    					GUITitleTransform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

			    					//Move the other gun into place
			    					temp = originalGunPos;
			    					Vector3 temptrans3 = GUI2Transform.position;
			    					// Page 2 is set to originalGunPos as well.
			    					GUI2Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

									float temp2 = 0;
									Vector3 temptrans4 = titleObjectsTransform.position;
									// The title objects return to x 0 on this settle too.
									titleObjectsTransform.position = new Vector3(temp2, temptrans4.y, temptrans4.z);

			    					// The music changes only if the current clip is not already
			    					// gunClubSound, so moving among pages 1 to 6 keeps it playing
			    					// without a restart.
			    					AudioTheme("gunClubSound");
			    				}
			    			}
		    			}
		    		}
		    		else if(currentPage == 2)
		    		{
		    			//Move onto the first page
		    			if(GUI2Transform.position.x != originalGunPos)
		    			{
						   	// Page 1 is pushed left by guiscrollMovementX and page 3 right by
						   	// guiTotalOffset while page 2 eases to rest.
						   	GUI1Transform.position = Vector3.Lerp(GUI1Transform.position,
					    		new Vector3(GUI1Transform.position.x - guiscrollMovementX, originalVerticalPos, GUI1Transform.position.z), Time.deltaTime * 25);
					    	GUI2Transform.position = Vector3.Lerp(GUI2Transform.position,
					    		new Vector3(originalGunPos, originalVerticalPos, GUI2Transform.position.z), Time.deltaTime * 25);
					    	GUI3Transform.position = Vector3.Lerp(GUI3Transform.position,
					    		new Vector3(GUI3Transform.position.x + guiTotalOffset, originalVerticalPos, GUI3Transform.position.z), Time.deltaTime * 25);

					    	if(movingPages == true && ChangingGunPage == false)
					    	{
							//The offset should be near 0 (within 0.01f), so do the final movement check
							if(Mathf.Abs(GUI2Transform.position.x - originalGunPos) <= 0.01f)
							{
								movingPages = false;

								//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
								loadGunCheck = true;

								//Move the title box into the middle - exactly dead center
								float temp = originalGunPos;
								Vector3 temptrans = GUI2Transform.position;
								// Page 2 is set exactly to rest.
								GUI2Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


								//Move the previous gun into place
								temp = -originalGunPos;
								Vector3 temptrans2 = GUI1Transform.position;
								// Page 1 goes to -0.5 with the default rest.
								GUI1Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

					    		///Move the other gun into place
								temp = originalGunPos;
								Vector3 temptrans3 = GUI3Transform.position;
								// Page 3 is set to the shown-page x, 0.5 with the default.
								GUI3Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

								// Same theme as pages 1 to 6, so it goes on without a restart.
								AudioTheme("gunClubSound");
					    		}
					    	}
		    			}
		    		}
		    		else if(currentPage == 3)
		    		{
		    			//Move onto the first page
		    			if(GUI3Transform.position.x != originalGunPos)
		    			{
							// On page 3 both neighbours are pushed by guiTotalOffset.
							GUI2Transform.position = Vector3.Lerp(GUI2Transform.position,
									new Vector3(GUI2Transform.position.x - guiTotalOffset, originalVerticalPos, GUI2Transform.position.z), Time.deltaTime * 25);
							GUI3Transform.position = Vector3.Lerp(GUI3Transform.position,
									new Vector3(originalGunPos, originalVerticalPos, GUI3Transform.position.z), Time.deltaTime * 25);
							GUI4Transform.position = Vector3.Lerp(GUI4Transform.position,
									new Vector3(GUI4Transform.position.x + guiTotalOffset, originalVerticalPos, GUI4Transform.position.z), Time.deltaTime * 25);

							if(movingPages == true && ChangingGunPage == false)
							{
								//The offset should be near 0 (within 0.01f), so do the final movement check
								if(Mathf.Abs(GUI3Transform.position.x - originalGunPos) <= 0.01f)
								{
									movingPages = false;

									//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
									loadGunCheck = true;

									//Move the title box into the middle - exactly dead center
									float temp = originalGunPos;
									Vector3 temptrans = GUI3Transform.position;
									// Page 3 is set exactly to rest, and page 4 then goes to the
									// same x.
									GUI3Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


									//Move the previous gun into place
									temp = originalGunPos;
									Vector3 temptrans2 = GUI4Transform.position;
									// Page 4 takes originalGunPos.
									GUI4Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

									//Move the other gun into place
									temp = -originalGunPos - secondButtonMovementOffset;
									Vector3 temptrans3 = GUI2Transform.position;
									// Page 2 lands at -originalGunPos -
									// secondButtonMovementOffset: -0.5 with the defaults, or -0.6
									// with an offset of 0.1.
									GUI2Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

									// Same theme as pages 1 to 6.
									AudioTheme("gunClubSound");
								}
							}
		    			}
		    		}
		    		else if(currentPage == 4)
		    		{
		    			//Move onto the first page
		    			if(GUI4Transform.position.x != originalGunPos)
		    			{
							// On page 4, guiscrollMovementX pushes page 3 left and page 5 right.
							GUI3Transform.position = Vector3.Lerp(GUI3Transform.position,
									new Vector3(GUI3Transform.position.x - guiscrollMovementX, originalVerticalPos, GUI3Transform.position.z), Time.deltaTime * 25);
							GUI4Transform.position = Vector3.Lerp(GUI4Transform.position,
				    			new Vector3(originalGunPos, originalVerticalPos, GUI4Transform.position.z), Time.deltaTime * 25);
							GUI5Transform.position = Vector3.Lerp(GUI5Transform.position,
									new Vector3(GUI5Transform.position.x + guiscrollMovementX, originalVerticalPos, GUI5Transform.position.z), Time.deltaTime * 25);

							if(movingPages == true && ChangingGunPage == false)
							{
								//The offset should be near 0 (within 0.01f), so do the final movement check
								if(Mathf.Abs(GUI4Transform.position.x - originalGunPos) <= 0.01f)
								{
									movingPages = false;

									//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
									loadGunCheck = true;

									//Move the title box into the middle - exactly dead center
									float temp = originalGunPos;
									Vector3 temptrans = GUI4Transform.position;
									// Page 4 is set exactly to rest.
									GUI4Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


									//Move the previous gun into place
									temp = originalGunPos;
									Vector3 temptrans2 = GUI5Transform.position;
									// Page 5 takes originalGunPos.
									GUI5Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

									//Move the other gun into place
									temp = -originalGunPos - secondButtonMovementOffset;
									Vector3 temptrans3 = GUI3Transform.position;
									// The extra left shift applies here as on page 3: page 3 lands
									// at -0.5 minus the offset.
									GUI3Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

									AudioTheme("gunClubSound");
								}
							}
		    			}
		    		}
		    		else if(currentPage == 5)
		    		{
		    			//Move onto the first page
		    			if(GUI5Transform.position.x != originalGunPos)
		    			{
							// Page 5 uses guiscrollMovementX on both sides, as page 4 does.
							GUI4Transform.position = Vector3.Lerp(GUI4Transform.position,
									new Vector3(GUI4Transform.position.x - guiscrollMovementX, originalVerticalPos, GUI4Transform.position.z), Time.deltaTime * 25);
							GUI5Transform.position = Vector3.Lerp(GUI5Transform.position,
									new Vector3(originalGunPos, originalVerticalPos, GUI5Transform.position.z), Time.deltaTime * 25);
							GUI6Transform.position = Vector3.Lerp(GUI6Transform.position,
									new Vector3(GUI6Transform.position.x + guiscrollMovementX, originalVerticalPos, GUI6Transform.position.z), Time.deltaTime * 25);

							if(movingPages == true && ChangingGunPage == false)
							{
								//The offset should be near 0 (within 0.01f), so do the final movement check
								if(Mathf.Abs(GUI5Transform.position.x - originalGunPos) <= 0.01f)
								{
									movingPages = false;

									//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
									loadGunCheck = true;

									//Move the title box into the middle - exactly dead center
									float temp = originalGunPos;
									Vector3 temptrans = GUI5Transform.position;
									// Page 5 is set exactly to rest.
									GUI5Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


									//Move the previous gun into place
									temp = originalGunPos;
									Vector3 temptrans2 = GUI6Transform.position;
									GUI6Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

									//Move the other gun into place
									temp = -originalGunPos - secondButtonMovementOffset;
									Vector3 temptrans3 = GUI4Transform.position;
									// The last page whose settle applies
									// secondButtonMovementOffset to the previous page.
									GUI4Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

									AudioTheme("gunClubSound");
								}
							}
			    		}
		    		}
		    		else if(currentPage == 6)
		    		{
		    			//Move onto the first page
		    			if(GUI6Transform.position.x != originalGunPos)
		    			{
							// Page 5 is pushed by guiscrollMovementX while page 7 on the other
							// side is pushed by guiTotalOffset.
							GUI5Transform.position = Vector3.Lerp(GUI5Transform.position,
									new Vector3(GUI5Transform.position.x - guiscrollMovementX, originalVerticalPos, GUI5Transform.position.z), Time.deltaTime * 25);
							GUI6Transform.position = Vector3.Lerp(GUI6Transform.position,
				    			new Vector3(originalGunPos, originalVerticalPos, GUI6Transform.position.z), Time.deltaTime * 25);
							GUI7Transform.position = Vector3.Lerp(GUI7Transform.position,
									new Vector3(GUI7Transform.position.x + guiTotalOffset, originalVerticalPos, GUI7Transform.position.z), Time.deltaTime * 25);

							if(movingPages == true && ChangingGunPage == false)
							{
								//The offset should be near 0 (within 0.01f), so do the final movement check
								if(Mathf.Abs(GUI6Transform.position.x - originalGunPos) <= 0.01f)
								{
									movingPages = false;

									//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
									loadGunCheck = true;

									//Move the title box into the middle - exactly dead center
									float temp = originalGunPos;
									Vector3 temptrans = GUI6Transform.position;
									// Page 6 is set exactly to rest.
									GUI6Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


									//Move the previous gun into place
									temp = -originalGunPos;
									Vector3 temptrans2 = GUI5Transform.position;
									// Page 5 goes to plain -originalGunPos; from here on no settle
									// applies secondButtonMovementOffset.
									GUI5Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

									//Move the other gun into place
									temp = originalGunPos;
									Vector3 temptrans3 = GUI7Transform.position;
									GUI7Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

									// Page 6 keeps the shared theme of pages 1 to 6.
									AudioTheme("gunClubSound");
								}
							}
		    			}
		    		}
		    		else if(currentPage == 7)
		    		{
		    			// This check runs on each frame that page 7 is current and the flag is
		    			// false; a PlayerPrefs value of 1 under testAllied sets the flag, and
		    			// nothing in Update clears it again.
		    			if(!hasAlliedWeaponPack)
						{
							if(PlayerPrefs.GetInt("testAllied") == 1)
							{
								hasAlliedWeaponPack = true;
							}
						}

						//Move onto the first page
						if(hasAlliedWeaponPack == true)
						{
							// Without the pack this branch neither eases nor settles the page, so
							// movingPages stays set and loadGunCheck is not raised here.
							if(GUI7Transform.position.x != originalGunPos)
							{
								GUI6Transform.position = Vector3.Lerp(GUI6Transform.position,
										new Vector3(GUI6Transform.position.x - guiscrollMovementX, originalVerticalPos, GUI6Transform.position.z), Time.deltaTime * 25);
								GUI7Transform.position = Vector3.Lerp(GUI7Transform.position,
									new Vector3(originalGunPos, originalVerticalPos, GUI7Transform.position.z), Time.deltaTime * 25);
								GUI8Transform.position = Vector3.Lerp(GUI8Transform.position,
										new Vector3(GUI8Transform.position.x + guiTotalOffset, originalVerticalPos, GUI8Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI7Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = originalGunPos;
										Vector3 temptrans = GUI7Transform.position;
										// Page 7 is set exactly to rest.
										GUI7Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = -originalGunPos;
										Vector3 temptrans2 = GUI6Transform.position;
										// Page 6 goes to -originalGunPos.
										GUI6Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI8Transform.position;
										GUI8Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// alliedSound replaces the shared theme; settling back on
										// page 6 brings gunClubSound back.
										AudioTheme("alliedSound");
									}
								}
							}
						}
		    		}
		    		else if(currentPage == 8)
		    		{
		    			// The same gate, read from testAxis.
		    			if(!hasAxisWeaponPack)
						{
							if(PlayerPrefs.GetInt("testAxis") == 1)
							{
								hasAxisWeaponPack = true;
							}
						}

						//Move onto the first page
						if(hasAxisWeaponPack == true)
						{
							if(GUI8Transform.position.x != originalGunPos)
							{
								GUI7Transform.position = Vector3.Lerp(GUI7Transform.position,
										new Vector3(GUI7Transform.position.x - guiscrollMovementX, originalVerticalPos, GUI7Transform.position.z), Time.deltaTime * 25);
								GUI8Transform.position = Vector3.Lerp(GUI8Transform.position,
									new Vector3(originalGunPos, originalVerticalPos, GUI8Transform.position.z), Time.deltaTime * 25);
								// Page 9 is pushed by guiscrollMovementX, the same push page 7
								// gets on the other side.
								GUI9Transform.position = Vector3.Lerp(GUI9Transform.position,
										new Vector3(GUI9Transform.position.x + guiscrollMovementX, originalVerticalPos, GUI9Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI8Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = originalGunPos;
										Vector3 temptrans = GUI8Transform.position;
										// Page 8 is set exactly to rest.
										GUI8Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = -originalGunPos;
										Vector3 temptrans2 = GUI7Transform.position;
										GUI7Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI9Transform.position;
										GUI9Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// axisSound replaces alliedSound when page 8 settles.
										AudioTheme("axisSound");
								}
							}
						}
						}
		    		}
		    		else if(currentPage == 9)
		    		{
		    			// testHeavy; one heavy flag gates both page 9 and page 10.
		    			if(!hasHeavyWeaponPack)
						{
							if(PlayerPrefs.GetInt("testHeavy") == 1)
							{
								hasHeavyWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasHeavyWeaponPack == true)
						{
			    			if(GUI9Transform.position.x != originalGunPos)
			    			{
								GUI8Transform.position = Vector3.Lerp(GUI8Transform.position,
										new Vector3(GUI8Transform.position.x - guiscrollMovementX, originalVerticalPos, GUI8Transform.position.z), Time.deltaTime * 25);
								GUI9Transform.position = Vector3.Lerp(GUI9Transform.position,
										new Vector3(originalGunPos, originalVerticalPos, GUI9Transform.position.z), Time.deltaTime * 25);
								// Page 10 is pushed by guiTotalOffset while page 8 is pushed by
								// guiscrollMovementX.
								GUI10Transform.position = Vector3.Lerp(GUI10Transform.position,
										new Vector3(GUI10Transform.position.x + guiTotalOffset, originalVerticalPos, GUI10Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI9Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = originalGunPos;
										Vector3 temptrans = GUI9Transform.position;
										// Page 9 is set exactly to rest.
										GUI9Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = -originalGunPos;
										Vector3 temptrans2 = GUI8Transform.position;
										GUI8Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI10Transform.position;
										GUI10Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// Stepping between pages 9 and 10 keeps heavySound
										// playing, because AudioTheme skips a clip that is already
										// loaded.
										AudioTheme("heavySound");
									}
								}
			    			}
						}
		    		}
		    		else if(currentPage == 10)
		    		{
		    			// The second heavy page reads the same key as page 9, so unlocking one
		    			// unlocks both.
		    			if(!hasHeavyWeaponPack)
						{
							if(PlayerPrefs.GetInt("testHeavy") == 1)
							{
								hasHeavyWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasHeavyWeaponPack == true)
						{
							if(GUI10Transform.position.x != originalGunPos)
							{
								GUI9Transform.position = Vector3.Lerp(GUI9Transform.position,
										new Vector3(GUI9Transform.position.x - guiTotalOffset, originalVerticalPos, GUI9Transform.position.z), Time.deltaTime * 25);
								GUI10Transform.position = Vector3.Lerp(GUI10Transform.position,
					    			new Vector3(originalGunPos, originalVerticalPos, GUI10Transform.position.z), Time.deltaTime * 25);
								// Page 11 is pushed while page 10 comes in, but the settle below
								// does not place it.
								GUI11Transform.position = Vector3.Lerp(GUI11Transform.position,
										new Vector3(GUI11Transform.position.x + guiTotalOffset, originalVerticalPos, GUI11Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI10Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = originalGunPos;
										Vector3 temptrans = GUI10Transform.position;
										// Page 10 is set exactly to rest.
										GUI10Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = -originalGunPos;
										Vector3 temptrans2 = GUI9Transform.position;
										// Page 9 goes to -originalGunPos; page 11 keeps the x the
										// easing gave it.
										GUI9Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										AudioTheme("heavySound");
									}
								}
			    			}
						}
		    		}
		    		else if(currentPage == 11)
		    		{
		    			// testSwat gates only page 11.
		    			if(!hasSwatWeaponPack)
						{
							if(PlayerPrefs.GetInt("testSwat") == 1)
							{
								hasSwatWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasSwatWeaponPack == true)
			    		{
			    			if(GUI11Transform.position.x != originalGunPos)
			    			{
								// Page 10 is pushed by guiTotalOffset and page 12 by
								// guiscrollMovementX.
								GUI10Transform.position = Vector3.Lerp(GUI10Transform.position,
										new Vector3(GUI10Transform.position.x - guiTotalOffset, originalVerticalPos, GUI10Transform.position.z), Time.deltaTime * 25);
								GUI11Transform.position = Vector3.Lerp(GUI11Transform.position,
					    			new Vector3(originalGunPos, originalVerticalPos, GUI11Transform.position.z), Time.deltaTime * 25);
								GUI12Transform.position = Vector3.Lerp(GUI12Transform.position,
										new Vector3(GUI12Transform.position.x + guiscrollMovementX, originalVerticalPos, GUI12Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI11Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI10Transform.position;
										// From page 11 on, the snaps begin with the previous page:
										// page 10 goes to -originalGunPos, even though the settle
										// test read page 11.
										GUI10Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI11Transform.position;
										// Page 11 is then set exactly to rest.
										GUI11Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI12Transform.position;
										// Page 12 goes to the rest x as well.
										GUI12Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// swatSound replaces heavySound on this settle.
										AudioTheme("swatSound");
									}
								}
			    			}
			    		}
		    		}
		    		else if(currentPage == 12)
		    		{
		    			// testModern, shared with page 13.
		    			if(!hasModernWeaponPack)
						{
							if(PlayerPrefs.GetInt("testModern") == 1)
							{
								hasModernWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasModernWeaponPack == true)
			    		{
			    			if(GUI12Transform.position.x != originalGunPos)
			    			{
								// Both neighbours of page 12 are pushed by guiTotalOffset.
								GUI11Transform.position = Vector3.Lerp(GUI11Transform.position,
										new Vector3(GUI11Transform.position.x - guiTotalOffset, originalVerticalPos, GUI11Transform.position.z), Time.deltaTime * 25);
								GUI12Transform.position = Vector3.Lerp(GUI12Transform.position,
					    			new Vector3(originalGunPos, originalVerticalPos, GUI12Transform.position.z), Time.deltaTime * 25);
								GUI13Transform.position = Vector3.Lerp(GUI13Transform.position,
										new Vector3(GUI13Transform.position.x + guiTotalOffset, originalVerticalPos, GUI13Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI12Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI11Transform.position;
										// Page 11 goes to -originalGunPos.
										GUI11Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI12Transform.position;
										// Page 12 is set exactly to rest.
										GUI12Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI13Transform.position;
										GUI13Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// Stepping on to page 13 keeps modernSound playing.
										AudioTheme("modernSound");
									}
								}
			    			}
			    		}
		    		}
		    		else if(currentPage == 13)
		    		{
		    			// The second modern page reads testModern too.
		    			if(!hasModernWeaponPack)
						{
							if(PlayerPrefs.GetInt("testModern") == 1)
							{
								hasModernWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasModernWeaponPack == true)
			    		{
			    			if(GUI13Transform.position.x != originalGunPos)
			    			{
								GUI12Transform.position = Vector3.Lerp(GUI12Transform.position,
										new Vector3(GUI12Transform.position.x - guiTotalOffset, originalVerticalPos, GUI12Transform.position.z), Time.deltaTime * 25);
								// Page 13 eases to rest while pages 12 and 14 are pushed apart.
								GUI13Transform.position = Vector3.Lerp(GUI13Transform.position,
					    			new Vector3(originalGunPos, originalVerticalPos, GUI13Transform.position.z), Time.deltaTime * 25);
								GUI14Transform.position = Vector3.Lerp(GUI14Transform.position,
										new Vector3(GUI14Transform.position.x + guiTotalOffset, originalVerticalPos, GUI14Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI13Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI12Transform.position;
										// Page 12 goes to -originalGunPos.
										GUI12Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI13Transform.position;
										GUI13Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI14Transform.position;
										// Page 14 goes to the rest x.
										GUI14Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										AudioTheme("modernSound");
									}
								}
			    			}
			    		}
		    		}
		    		else if(currentPage == 14)
		    		{
		    			// testSpecial gates only page 14.
		    			if(!hasSpecialWeaponPack)
						{
							if(PlayerPrefs.GetInt("testSpecial") == 1)
							{
								hasSpecialWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasSpecialWeaponPack == true)
			    		{
			    			if(GUI14Transform.position.x != originalGunPos)
			    			{
								GUI13Transform.position = Vector3.Lerp(GUI13Transform.position,
										new Vector3(GUI13Transform.position.x - guiTotalOffset, originalVerticalPos, GUI13Transform.position.z), Time.deltaTime * 25);
								GUI14Transform.position = Vector3.Lerp(GUI14Transform.position,
						    		new Vector3(originalGunPos, originalVerticalPos, GUI14Transform.position.z), Time.deltaTime * 25);
								// Page 15 is pushed by guiTotalOffset, as page 13 is on the other
								// side.
								GUI15Transform.position = Vector3.Lerp(GUI15Transform.position,
										new Vector3(GUI15Transform.position.x + guiTotalOffset, originalVerticalPos, GUI15Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI14Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI13Transform.position;
										// Page 13 goes to -originalGunPos.
										GUI13Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI14Transform.position;
										GUI14Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI15Transform.position;
										GUI15Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// specialSound replaces modernSound.
										AudioTheme("specialSound");
									}
								}
			    			}
			    		}
		    		}
		    		else if(currentPage == 15)
		    		{
		    			// testMafia gates only page 15.
		    			if(!hasMafiaWeaponPack)
						{
							if(PlayerPrefs.GetInt("testMafia") == 1)
							{
								hasMafiaWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasMafiaWeaponPack == true)
			    		{
			    			if(GUI15Transform.position.x != originalGunPos)
			    			{
								GUI14Transform.position = Vector3.Lerp(GUI14Transform.position,
										new Vector3(GUI14Transform.position.x - guiTotalOffset, originalVerticalPos, GUI14Transform.position.z), Time.deltaTime * 25);
								GUI15Transform.position = Vector3.Lerp(GUI15Transform.position,
						    		new Vector3(originalGunPos, originalVerticalPos, GUI15Transform.position.z), Time.deltaTime * 25);
								// Page 16 is pushed away while page 15 comes in.
								GUI16Transform.position = Vector3.Lerp(GUI16Transform.position,
										new Vector3(GUI16Transform.position.x + guiTotalOffset, originalVerticalPos, GUI16Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI15Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI14Transform.position;
										// Page 14 goes to -originalGunPos.
										GUI14Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI15Transform.position;
										GUI15Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI16Transform.position;
										GUI16Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// mafiaSound replaces the previous theme.
										AudioTheme("mafiaSound");
									}
								}
			    			}
			    		}
		    		}
					else if(currentPage == 16)
					{
						// testPistol gates only page 16.
						if(!hasPistolWeaponPack)
						{
							if(PlayerPrefs.GetInt("testPistol") == 1)
							{
								hasPistolWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasPistolWeaponPack == true)
						{
							if(GUI16Transform.position.x != originalGunPos)
							{
								GUI15Transform.position = Vector3.Lerp(GUI15Transform.position,
										new Vector3(GUI15Transform.position.x - guiTotalOffset, originalVerticalPos, GUI15Transform.position.z), Time.deltaTime * 25);
								// Only page 15 and page 16 move here: page 17 is not pushed while
								// page 16 comes in, though page 17's own branch pushes page 16
								// back.
								GUI16Transform.position = Vector3.Lerp(GUI16Transform.position,
									new Vector3(originalGunPos, originalVerticalPos, GUI16Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI16Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI15Transform.position;
										// Page 15 goes to -originalGunPos.
										GUI15Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI16Transform.position;
										GUI16Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										// pistolSound replaces mafiaSound.
										AudioTheme("pistolSound");
									}
								}
							}
						}
					}
					else if(currentPage == 17)
					{
						// testWestern, shared by pages 17 and 18.
						if(!hasWesternWeaponPack)
						{
							if(PlayerPrefs.GetInt("testWestern") == 1)
							{
								hasWesternWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasWesternWeaponPack == true)
						{
							if(GUI17Transform.position.x != originalGunPos)
							{
								GUI16Transform.position = Vector3.Lerp(GUI16Transform.position,
										new Vector3(GUI16Transform.position.x - guiscrollMovementX, originalVerticalPos, GUI16Transform.position.z), Time.deltaTime * 25);
								GUI17Transform.position = Vector3.Lerp(GUI17Transform.position,
									new Vector3(originalGunPos, originalVerticalPos, GUI17Transform.position.z), Time.deltaTime * 25);
								// Both neighbours of page 17 are pushed by guiscrollMovementX.
								GUI18Transform.position = Vector3.Lerp(GUI18Transform.position,
										new Vector3(GUI18Transform.position.x + guiscrollMovementX, originalVerticalPos, GUI18Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI17Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI16Transform.position;
										// Page 16 goes to -originalGunPos.
										GUI16Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI17Transform.position;
										GUI17Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI18Transform.position;
										GUI18Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// Stepping on to page 18 keeps westernSound playing.
										AudioTheme("westernSound");
									}
								}
							}
						}
					}
					else if(currentPage == 18)
					{
						// The second western page reads testWestern too.
						if(!hasWesternWeaponPack)
						{
							if(PlayerPrefs.GetInt("testWestern") == 1)
							{
								hasWesternWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasWesternWeaponPack == true)
						{
							if(GUI18Transform.position.x != originalGunPos)
							{
								GUI17Transform.position = Vector3.Lerp(GUI17Transform.position,
										new Vector3(GUI17Transform.position.x - guiscrollMovementX, originalVerticalPos, GUI17Transform.position.z), Time.deltaTime * 25);
								GUI18Transform.position = Vector3.Lerp(GUI18Transform.position,
									new Vector3(originalGunPos, originalVerticalPos, GUI18Transform.position.z), Time.deltaTime * 25);
								// Page 19 is pushed by guiscrollMovementX.
								GUI19Transform.position = Vector3.Lerp(GUI19Transform.position,
								   	new Vector3(GUI19Transform.position.x + guiscrollMovementX, originalVerticalPos, GUI19Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI18Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI17Transform.position;
										// Page 17 goes to -originalGunPos.
										GUI17Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI18Transform.position;
										GUI18Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI19Transform.position;
										GUI19Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// The same theme as page 17, so no restart.
										AudioTheme("westernSound");
									}
								}
							}
						}
					}
					else if(currentPage == 19)
					{
						// testMercenary, shared by pages 19 and 20.
						if(!hasMercenaryWeaponPack)
						{
							if(PlayerPrefs.GetInt("testMercenary") == 1)
							{
								hasMercenaryWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasMercenaryWeaponPack == true)
						{
							if(GUI19Transform.position.x != originalGunPos)
							{
								GUI18Transform.position = Vector3.Lerp(GUI18Transform.position,
										new Vector3(GUI18Transform.position.x - guiscrollMovementX, originalVerticalPos, GUI18Transform.position.z), Time.deltaTime * 25);
								GUI19Transform.position = Vector3.Lerp(GUI19Transform.position,
									new Vector3(originalGunPos, originalVerticalPos, GUI19Transform.position.z), Time.deltaTime * 25);
								// Page 20 is pushed by guiTotalOffset, while page 18 on the other
								// side is pushed by guiscrollMovementX.
								GUI20Transform.position = Vector3.Lerp(GUI20Transform.position,
									new Vector3(GUI20Transform.position.x + guiTotalOffset, originalVerticalPos, GUI20Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI19Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI18Transform.position;
										// Page 18 goes to -originalGunPos.
										GUI18Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI19Transform.position;
										GUI19Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI20Transform.position;
										GUI20Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// mercenarySound replaces westernSound.
										AudioTheme("mercenarySound");
									}
								}
							}
						}
					}
					else if(currentPage == 20)
					{
						// The second mercenary page reads testMercenary too.
						if(!hasMercenaryWeaponPack)
						{
							if(PlayerPrefs.GetInt("testMercenary") == 1)
							{
								hasMercenaryWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasMercenaryWeaponPack == true)
						{
							if(GUI20Transform.position.x != originalGunPos)
							{
								GUI19Transform.position = Vector3.Lerp(GUI19Transform.position,
										new Vector3(GUI19Transform.position.x - guiTotalOffset, originalVerticalPos, GUI19Transform.position.z), Time.deltaTime * 25);
								GUI20Transform.position = Vector3.Lerp(GUI20Transform.position,
										new Vector3(originalGunPos, originalVerticalPos, GUI20Transform.position.z), Time.deltaTime * 25);
								// Page 21 is pushed but not snapped on settle, as with page 11
								// from page 10.
								GUI21Transform.position = Vector3.Lerp(GUI21Transform.position,
										new Vector3(GUI21Transform.position.x + guiTotalOffset, originalVerticalPos, GUI21Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI20Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI19Transform.position;
										// Page 19 goes to -originalGunPos.
										GUI19Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI20Transform.position;
										GUI20Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										// The same theme as page 19.
										AudioTheme("mercenarySound");
									}
								}
							}
						}
					}
					else if(currentPage == 21)
					{
						// testOverwatch, shared by pages 21 and 22.
						if(!hasOverwatchWeaponPack)
						{
							if(PlayerPrefs.GetInt("testOverwatch") == 1)
							{
								hasOverwatchWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasOverwatchWeaponPack == true)
						{
							if(GUI21Transform.position.x != originalGunPos)
							{
								GUI20Transform.position = Vector3.Lerp(GUI20Transform.position,
										new Vector3(GUI20Transform.position.x - guiscrollMovementX, originalVerticalPos, GUI20Transform.position.z), Time.deltaTime * 25);
								GUI21Transform.position = Vector3.Lerp(GUI21Transform.position,
										new Vector3(originalGunPos, originalVerticalPos, GUI21Transform.position.z), Time.deltaTime * 25);
								// Both neighbours of page 21 are pushed by guiscrollMovementX.
								GUI22Transform.position = Vector3.Lerp(GUI22Transform.position,
										new Vector3(GUI22Transform.position.x + guiscrollMovementX, originalVerticalPos, GUI22Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI21Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI20Transform.position;
										// Page 20 goes to -originalGunPos.
										GUI20Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI21Transform.position;
										GUI21Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI22Transform.position;
										GUI22Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// overwatchSound replaces mercenarySound.
										AudioTheme("overwatchSound");
									}
								}
							}
						}
					}
					else if(currentPage == 22)
					{
						// The second overwatch page reads testOverwatch too.
						if(!hasOverwatchWeaponPack)
						{
							if(PlayerPrefs.GetInt("testOverwatch") == 1)
							{
								hasOverwatchWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasOverwatchWeaponPack == true)
						{
							if(GUI22Transform.position.x != originalGunPos)
							{
								GUI21Transform.position = Vector3.Lerp(GUI21Transform.position,
										new Vector3(GUI21Transform.position.x - guiTotalOffset, originalVerticalPos, GUI21Transform.position.z), Time.deltaTime * 25);
								GUI22Transform.position = Vector3.Lerp(GUI22Transform.position,
									new Vector3(originalGunPos, originalVerticalPos, GUI22Transform.position.z), Time.deltaTime * 25);
								// Page 23 is pushed by guiTotalOffset.
								GUI23Transform.position = Vector3.Lerp(GUI23Transform.position,
										new Vector3(GUI23Transform.position.x + guiTotalOffset, originalVerticalPos, GUI23Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI22Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI21Transform.position;
										// Page 21 goes to -originalGunPos.
										GUI21Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI22Transform.position;
										GUI22Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI23Transform.position;
										GUI23Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// The same theme as page 21.
										AudioTheme("overwatchSound");
									}
								}
							}
						}
					}
					else if(currentPage == 23)
					{
						// testCoastGuard, shared by pages 23 and 24.
						if(!hasCoastGuardWeaponPack)
						{
							if(PlayerPrefs.GetInt("testCoastGuard") == 1)
							{
								hasCoastGuardWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasCoastGuardWeaponPack == true)
						{
							if(GUI23Transform.position.x != originalGunPos)
							{
								GUI22Transform.position = Vector3.Lerp(GUI22Transform.position,
										new Vector3(GUI22Transform.position.x - guiTotalOffset, originalVerticalPos, GUI22Transform.position.z), Time.deltaTime * 25);
								GUI23Transform.position = Vector3.Lerp(GUI23Transform.position,
									new Vector3(originalGunPos, originalVerticalPos, GUI23Transform.position.z), Time.deltaTime * 25);
								// Page 24 is pushed by guiTotalOffset.
								GUI24Transform.position = Vector3.Lerp(GUI24Transform.position,
										new Vector3(GUI24Transform.position.x + guiTotalOffset, originalVerticalPos, GUI24Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI23Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI22Transform.position;
										// Page 22 goes to -originalGunPos.
										GUI22Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI23Transform.position;
										GUI23Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										//Move the other gun into place
										temp = originalGunPos;
										Vector3 temptrans3 = GUI24Transform.position;
										GUI24Transform.position = new Vector3(temp, temptrans3.y, temptrans3.z);

										// coastGuardSound replaces overwatchSound.
										AudioTheme("coastGuardSound");
									}
								}
							}
						}
					}
					else if(currentPage == 24)
					{
						// The last page reads testCoastGuard as page 23 does.
						if(!hasCoastGuardWeaponPack)
						{
							if(PlayerPrefs.GetInt("testCoastGuard") == 1)
							{
								hasCoastGuardWeaponPack = true;
							}
						}
						
						//Move onto the first page
						if(hasCoastGuardWeaponPack == true)
						{
							if(GUI24Transform.position.x != originalGunPos)
							{
								GUI23Transform.position = Vector3.Lerp(GUI23Transform.position,
										new Vector3(GUI23Transform.position.x - guiTotalOffset, originalVerticalPos, GUI23Transform.position.z), Time.deltaTime * 25);
								// The last page has no next page, so only page 23 and page 24
								// move.
								GUI24Transform.position = Vector3.Lerp(GUI24Transform.position,
									new Vector3(originalGunPos, originalVerticalPos, GUI24Transform.position.z), Time.deltaTime * 25);

								if(movingPages == true && ChangingGunPage == false)
								{
									//The offset should be near 0 (within 0.01f), so do the final movement check
									if(Mathf.Abs(GUI24Transform.position.x - originalGunPos) <= 0.01f)
									{
										movingPages = false;

										//Finally ready to load the gun. Flip the loadGunCheck switch to open the load gun function
										loadGunCheck = true;

										//Move the title box into the middle - exactly dead center
										float temp = -originalGunPos;
										Vector3 temptrans = GUI23Transform.position;
										// Page 23 goes to -originalGunPos.
										GUI23Transform.position = new Vector3(temp, temptrans.y, temptrans.z);


										//Move the previous gun into place
										temp = originalGunPos;
										Vector3 temptrans2 = GUI24Transform.position;
										GUI24Transform.position = new Vector3(temp, temptrans2.y, temptrans2.z);

										// The same theme as page 23.
										AudioTheme("coastGuardSound");
									}
								}
							}
						}
					}
	    		}
			}
			else
			{
				//The sale page needs to be checked first since it's dead center and allows it to block the scroll ahead
				//of the next page (-1). The distance should be 0.05f from the center.
				if(currentPage == -1)
				{
					// The threshold is 0.05 left of rest: with originalSalePos 0.5 the step fires
					// once the sale page reaches 0.45 or less. There is no backward threshold, so
					// page -1 is the lower end.
					if(GUISaleTransform.position.x <= (originalSalePos - 0.05f))
					{
						if(currentPage == -1)
						{
							// currentPage changes here, and the frame's chain has already chosen
							// its branch, so at most one step happens per frame; the next frame
							// checks the title page instead.
							currentPage = 0;
							// ChangeGunPage starts right away, but easing toward the new page
							// waits for the drag to end, since this branch runs only while a drag
							// or scroll flag is set.
							StartCoroutine(ChangeGunPage(0));
							// The page number goes to PlayerPrefs under CurrentPageMemory on each
							// step.
							PlayerPrefs.SetInt("CurrentPageMemory", 0);							
							gunPageChanged = true;
							
	    					// The arrows come on as the sale page is left.
	    					GUITextureNavArrows.guiTexture.enabled = true;
						}
					}
				}
				else if(currentPage == 0)
				{
	    			// The title page dragged right by 0.05 or more, for example from 0.5 to 0.55,
	    			// steps back to the sale page.
	    			if(GUITitleTransform.position.x >= (originalTitlePos + 0.05f)) //Move away from the sale page to left
	    			{
			    		if(currentPage == 0)
			    		{
							currentPage = -1;
							StartCoroutine(ChangeGunPage(-1));
							PlayerPrefs.SetInt("CurrentPageMemory", -1);						
							gunPageChanged = true;
						}
	    			}

	    			// Dragged left to 0.45 or less, it steps forward to page 1. The two thresholds
	    			// are 0.1 apart, so at most one holds for a given x.
	    			if(GUITitleTransform.position.x <= (originalTitlePos - 0.05f)) //Move away from the sale page to left
	    			{
			   			if(currentPage == 0)
						{
							currentPage = 1;
							StartCoroutine(ChangeGunPage(1));
							PlayerPrefs.SetInt("CurrentPageMemory", 1);						
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 1)
				{
					// Pages 1 to 23 each have two thresholds at originalGunPos ± 0.05: at or above
					// 0.55 steps back, at or below 0.45 steps forward.
					if(GUI1Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 1)
						{
							currentPage = 0;
							StartCoroutine(ChangeGunPage(0));
							PlayerPrefs.SetInt("CurrentPageMemory", 0);							
							gunPageChanged = true;
						}
					}

					// The forward step from page 1 to page 2.
					if(GUI1Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 1)
						{
							currentPage = 2;
							StartCoroutine(ChangeGunPage(2));
							PlayerPrefs.SetInt("CurrentPageMemory", 2);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 2)
				{
					// Page 2 tests the forward threshold first, the reverse of page 1; the two
					// ranges do not overlap, so the order makes no difference.
					if(GUI2Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 2)
						{
							// Page 2 at 0.45 or less moves the count to 3.
							currentPage = 3;
							StartCoroutine(ChangeGunPage(3));
							PlayerPrefs.SetInt("CurrentPageMemory", 3);							
							gunPageChanged = true;
						}
					}

					if(GUI2Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 2)
						{
							currentPage = 1;
							StartCoroutine(ChangeGunPage(1));
							PlayerPrefs.SetInt("CurrentPageMemory", 1);							
							gunPageChanged = true;
						}
					}
				}
				else if(currentPage == 3)
				{
					if(GUI3Transform.position.x >= (originalGunPos + 0.05f))
	    			{
			    		if(currentPage == 3)
			    		{
							// Page 3 dragged right to 0.55 or more goes back to page 2.
							currentPage = 2;
							StartCoroutine(ChangeGunPage(2));
							PlayerPrefs.SetInt("CurrentPageMemory", 2);							
							gunPageChanged = true;
						}
	    			}

	    			if(GUI3Transform.position.x <= (originalGunPos - 0.05f))
	    			{
			    		if(currentPage == 3)
			    		{
							// Page 3 dragged left to 0.45 or less goes on to page 4.
							currentPage = 4;
							StartCoroutine(ChangeGunPage(4));
							PlayerPrefs.SetInt("CurrentPageMemory", 4);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 4)
				{
					if(GUI4Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 4)
						{
							currentPage = 3;
							StartCoroutine(ChangeGunPage(3));
							PlayerPrefs.SetInt("CurrentPageMemory", 3);							
							gunPageChanged = true;
						}
					}

					if(GUI4Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 4)
						{
							// Page 4 to page 5 on a left drag of 0.05.
							currentPage = 5;
							StartCoroutine(ChangeGunPage(5));
							PlayerPrefs.SetInt("CurrentPageMemory", 5);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 5)
				{
					if(GUI5Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 5)
						{
							currentPage = 4;
							StartCoroutine(ChangeGunPage(4));
							PlayerPrefs.SetInt("CurrentPageMemory", 4);							
							gunPageChanged = true;
						}
					}

					if(GUI5Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 5)
						{
							// Page 5 to page 6 on a left drag.
							currentPage = 6;
							StartCoroutine(ChangeGunPage(6));
							PlayerPrefs.SetInt("CurrentPageMemory", 6);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 6)
				{
					if(GUI6Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 6)
						{
							currentPage = 5;
							StartCoroutine(ChangeGunPage(5));
							PlayerPrefs.SetInt("CurrentPageMemory", 5);							
							gunPageChanged = true;
						}
					}

					if(GUI6Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 6)
						{
							// Page 6 to page 7. The step happens even without the allied pack;
							// page 7's easing then stays idle.
							currentPage = 7;
							StartCoroutine(ChangeGunPage(7));
							PlayerPrefs.SetInt("CurrentPageMemory", 7);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 7)
				{
					if(GUI7Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 7)
						{
							currentPage = 6;
							StartCoroutine(ChangeGunPage(6));
							PlayerPrefs.SetInt("CurrentPageMemory", 6);							
							gunPageChanged = true;
						}
					}

					if(GUI7Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 7)
						{
							// Page 7 to page 8, again regardless of pack ownership.
							currentPage = 8;
							StartCoroutine(ChangeGunPage(8));
							PlayerPrefs.SetInt("CurrentPageMemory", 8);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 8)
				{
					if(GUI8Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 8)
						{
							currentPage = 7;
							StartCoroutine(ChangeGunPage(7));
							PlayerPrefs.SetInt("CurrentPageMemory", 7);							
							gunPageChanged = true;
						}
					}

					if(GUI8Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 8)
						{
							// Page 8 to page 9.
							currentPage = 9;
							StartCoroutine(ChangeGunPage(9));
							PlayerPrefs.SetInt("CurrentPageMemory", 9);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 9)
				{
					if(GUI9Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 9)
						{
							currentPage = 8;
							StartCoroutine(ChangeGunPage(8));
							PlayerPrefs.SetInt("CurrentPageMemory", 8);							
							gunPageChanged = true;
						}
					}

					if(GUI9Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 9)
						{
							// Page 9 to page 10, both heavy pages.
							currentPage = 10;
							StartCoroutine(ChangeGunPage(10));
							PlayerPrefs.SetInt("CurrentPageMemory", 10);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 10)
				{
					if(GUI10Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 10)
						{
							currentPage = 9;
							StartCoroutine(ChangeGunPage(9));
							PlayerPrefs.SetInt("CurrentPageMemory", 9);							
							gunPageChanged = true;
						}
					}

					if(GUI10Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 10)
						{
							// Page 10 to page 11.
							currentPage = 11;
							StartCoroutine(ChangeGunPage(11));
							PlayerPrefs.SetInt("CurrentPageMemory", 11);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 11)
				{
					if(GUI11Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 11)
						{
							currentPage = 10;
							StartCoroutine(ChangeGunPage(10));
							PlayerPrefs.SetInt("CurrentPageMemory", 10);							
							gunPageChanged = true;
						}
					}

					if(GUI11Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 11)
						{
							// Page 11 to page 12.
							currentPage = 12;
							StartCoroutine(ChangeGunPage(12));
							PlayerPrefs.SetInt("CurrentPageMemory", 12);							
							gunPageChanged = true;

						}
		    		}
				}
				else if(currentPage == 12)
				{
					if(GUI12Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 12)
						{
							currentPage = 11;
							StartCoroutine(ChangeGunPage(11));
							PlayerPrefs.SetInt("CurrentPageMemory", 11);							
							gunPageChanged = true;
						}
					}

					if(GUI12Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 12)
						{
							// Page 12 to page 13, both modern pages.
							currentPage = 13;
							StartCoroutine(ChangeGunPage(13));
							PlayerPrefs.SetInt("CurrentPageMemory", 13);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 13)
				{
					if(GUI13Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 13)
						{
							currentPage = 12;
							StartCoroutine(ChangeGunPage(12));
							PlayerPrefs.SetInt("CurrentPageMemory", 12);							
							gunPageChanged = true;
						}
					}

					if(GUI13Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 13)
						{
							// Page 13 to page 14.
							currentPage = 14;
							StartCoroutine(ChangeGunPage(14));
							PlayerPrefs.SetInt("CurrentPageMemory", 14);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 14)
				{
					if(GUI14Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 14)
						{
							currentPage = 13;
							StartCoroutine(ChangeGunPage(13));
							PlayerPrefs.SetInt("CurrentPageMemory", 13);							
							gunPageChanged = true;
						}
					}

					if(GUI14Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 14)
						{
							// Page 14 to page 15.
							currentPage = 15;
							StartCoroutine(ChangeGunPage(15));
							PlayerPrefs.SetInt("CurrentPageMemory", 15);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 15)
				{
					if(GUI15Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 15)
						{
							currentPage = 14;
							StartCoroutine(ChangeGunPage(14));
							PlayerPrefs.SetInt("CurrentPageMemory", 14);							
							gunPageChanged = true;
						}
					}

					if(GUI15Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 15)
						{
							// Page 15 to page 16.
							currentPage = 16;
							StartCoroutine(ChangeGunPage(16));
							PlayerPrefs.SetInt("CurrentPageMemory", 16);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 16)
				{
					if(GUI16Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 16)
						{
							currentPage = 15;
							StartCoroutine(ChangeGunPage(15));
							PlayerPrefs.SetInt("CurrentPageMemory", 15);							
							gunPageChanged = true;
						}
					}

					if(GUI16Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 16)
						{
							// Page 16 to page 17.
							currentPage = 17;
							StartCoroutine(ChangeGunPage(17));
							PlayerPrefs.SetInt("CurrentPageMemory", 17);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 17)
				{
					if(GUI17Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 17)
						{
							currentPage = 16;
							StartCoroutine(ChangeGunPage(16));
							PlayerPrefs.SetInt("CurrentPageMemory", 16);							
							gunPageChanged = true;
						}
					}

					if(GUI17Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 17)
						{
							// Page 17 to page 18, both western pages.
							currentPage = 18;
							StartCoroutine(ChangeGunPage(18));
							PlayerPrefs.SetInt("CurrentPageMemory", 18);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 18)
				{
					if(GUI18Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 18)
						{
							currentPage = 17;
							StartCoroutine(ChangeGunPage(17));
							PlayerPrefs.SetInt("CurrentPageMemory", 17);							
							gunPageChanged = true;
						}
					}

					if(GUI18Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 18)
						{
							// Page 18 to page 19; this backward and forward pair does not touch
							// the arrows.
							currentPage = 19;
							StartCoroutine(ChangeGunPage(19));
							PlayerPrefs.SetInt("CurrentPageMemory", 19);							
							gunPageChanged = true;
						}
		    		}
				}
				else if(currentPage == 19)
				{
					if(GUI19Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 19)
						{
							currentPage = 18;
							StartCoroutine(ChangeGunPage(18));
							PlayerPrefs.SetInt("CurrentPageMemory", 18);							
							gunPageChanged = true;
						}
					}

					if(GUI19Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 19)
						{
							currentPage = 20;
							StartCoroutine(ChangeGunPage(20));
							PlayerPrefs.SetInt("CurrentPageMemory", 20);							
							gunPageChanged = true;
							// The forward step from page 19, and each step from pages 20 to 24,
							// also writes GUITextureNavArrows.enabled.
							GUITextureNavArrows.enabled = true;
						}
		    		}
				}
				else if(currentPage == 20)
				{
					if(GUI20Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 20)
						{
							currentPage = 19;
							StartCoroutine(ChangeGunPage(19));
							PlayerPrefs.SetInt("CurrentPageMemory", 19);							
							gunPageChanged = true;
							// Back from page 20 to 19 with the arrows on.
							GUITextureNavArrows.enabled = true;
						}
					}

					if(GUI20Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 20)
						{
							currentPage = 21;
							StartCoroutine(ChangeGunPage(21));
							PlayerPrefs.SetInt("CurrentPageMemory", 21);							
							gunPageChanged = true;
							// On to page 21 with the arrows on.
							GUITextureNavArrows.enabled = true;
						}
		    		}
				}
				else if(currentPage == 21)
				{
					if(GUI21Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 21)
						{
							currentPage = 20;
							StartCoroutine(ChangeGunPage(20));
							PlayerPrefs.SetInt("CurrentPageMemory", 20);							
							gunPageChanged = true;
							// Back to page 20, arrows on.
							GUITextureNavArrows.enabled = true;
						}
					}

					if(GUI21Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 21)
						{
							currentPage = 22;
							StartCoroutine(ChangeGunPage(22));
							PlayerPrefs.SetInt("CurrentPageMemory", 22);							
							gunPageChanged = true;
							// On to page 22, arrows on.
							GUITextureNavArrows.enabled = true;
						}
		    		}
				}
				else if(currentPage == 22)
				{
					if(GUI22Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 22)
						{
							currentPage = 21;
							StartCoroutine(ChangeGunPage(21));
							PlayerPrefs.SetInt("CurrentPageMemory", 21);							
							gunPageChanged = true;
							// Back to page 21, arrows on.
							GUITextureNavArrows.enabled = true;
						}
					}

					if(GUI22Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 22)
						{
							currentPage = 23;
							StartCoroutine(ChangeGunPage(23));
							PlayerPrefs.SetInt("CurrentPageMemory", 23);							
							gunPageChanged = true;
							// The step onto 23 turns the arrows off, but the release check below
							// turns them on again for pages 0 to 23, so they return when the
							// finger lifts.
							GUITextureNavArrows.enabled = false;
						}
		    		}
				}
				else if(currentPage == 23)
				{
					if(GUI23Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 23)
						{
							currentPage = 22;
							StartCoroutine(ChangeGunPage(22));
							PlayerPrefs.SetInt("CurrentPageMemory", 22);		
							gunPageChanged = true;
							// Back to page 22, arrows on.
							GUITextureNavArrows.enabled = true;
						}
					}

					if(GUI23Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 23)
						{
							currentPage = 24;
							StartCoroutine(ChangeGunPage(24));
							PlayerPrefs.SetInt("CurrentPageMemory", 24);		
							gunPageChanged = true;
							// The step onto 24 also turns them off, and the release check leaves
							// them off because 24 is outside its range.
							GUITextureNavArrows.enabled = false;
						}
		    		}
				}
				else if(currentPage == 24)
				{
					if(GUI24Transform.position.x >= (originalGunPos + 0.05f))
					{
						if(currentPage == 24)
						{
							currentPage = 23;
							StartCoroutine(ChangeGunPage(23));
							PlayerPrefs.SetInt("CurrentPageMemory", 23);		
							gunPageChanged = true;
							// Dragging the last page back steps to 23 and turns the arrows on.
							GUITextureNavArrows.enabled = true;
						}
					}

					if(GUI24Transform.position.x <= (originalGunPos - 0.05f))
					{
						if(currentPage == 24)
						{
							// Dragging past the last page causes no step; it only keeps the arrows
							// off.
							GUITextureNavArrows.enabled = false;
						}
		    		}
				}
			}
		}
		//Otherwise, check for the user-clicking the title screen
		else if(Input.GetMouseButtonUp(0))
		{
    		// Reached on a release while one of the screen flags is set. The disclaimer is checked
    		// first, then the ad, then the title.
    		if(isDisclaimerScreen == true)
    		{
		    	// audio is this object's own source, separate from menuSound, so one-shot effects
		    	// play over the music.
		    	audio.PlayOneShot(disclaimerScreenSound1);
		    	// Clearing the flag sends later releases to the ad or title branches below.
		    	isDisclaimerScreen = false;
    			
    			//Check for the Google version before doing the house ad - advertising over advertising is not
    			//permitted under the Admob TOS.

    			if(showStartAd == true && isGoogleProject == true)
    			{
    				// GetInt returns 0 for a missing key, so the first showing stores 1, the
    				// second 2, and so on.
    				int tempValue = PlayerPrefs.GetInt("HouseAdShownMiniMotor2");
    				
    				tempValue++;
    				PlayerPrefs.SetInt("HouseAdShownMiniMotor2", tempValue);
    				
    				// Logs the running count of showings.
    				Debug.Log("Ad Shown " + tempValue + " Times");
    				
		    		//Display the advertisement instead
		    		advertisementLoopSource.Play();
		    		// The in-menu title is hidden while the ad covers the screen.
		    		GUIScreenTitle.gameObject.active = false;
		    		// From here on, releases go to the ad branch below.
		    		isAdvertisementScreen = true;
    				// The full-screen backdrop takes the ad texture.
    				GUIScreenInitialTitle.texture = GUIScreenTitleAdvertisementTexture;
    				GUIScreenAdvertisementBG.gameObject.active = true;
    				GUITextureTouchScreen.enabled = false;
    				// Cleared so the ad does not come back while this flag stays false.
    				showStartAd = false;
    				// Turns on the ad objects, including the continue and link buttons.
    				openingAdObjects.SetActiveRecursively(true);
    			}
    			else
    			{
		    		// Without the ad the title appears at once; isTitleScreen is still set, so the
		    		// next release opens the menu.
		    		GUIScreenInitialTitle.texture = GUIScreenTitleTexture;
    				GUIScreenAdvertisementBG.gameObject.active = false;
    				// The backdrop gets emptyTex as it is hidden.
    				GUIScreenAdvertisementBG.texture = emptyTex;
    				GUITextureTouchScreen.enabled = true;
    				GUIScreenTitle.gameObject.active = true;
    				GUITextureTouchScreen.texture = touchScreenEnter;
    				isAdvertisementScreen = false;
    			}
    		}
    		else if(isAdvertisementScreen == true)
    		{
				//Find 'fingerpos' variable for this script.
				fingerPos = Input.mousePosition;
					
				// HitTest checks a screen point against the GUITexture's rectangle, using the
				// mouse position at release.
				if(adContinueGUI.HitTest(fingerPos))
				{
					// The continue button stops the ad music, restores the title and hides the ad
					// objects.
					audio.PlayOneShot(disclaimerScreenSound1);
					advertisementLoopSource.Stop();
		    		GUIScreenInitialTitle.texture = GUIScreenTitleTexture;
    				GUITextureTouchScreen.enabled = true;
    				GUIScreenTitle.gameObject.active = true;
    				GUIScreenAdvertisementBG.gameObject.active = false;
    				GUIScreenAdvertisementBG.texture = emptyTex;
    				isAdvertisementScreen = false;
    				// isTitleScreen is still set, so the next release opens the menu.
    				openingAdObjects.SetActiveRecursively(false);
				}
				
				//Check for the link being selected
				if(adLinkGUI.HitTest(fingerPos))
				{
					// The link test runs even after a continue hit on the same release.
					audio.PlayOneShot(gunSelectedSound);
					// Opens adLinkString with the platform's URL handler.
					Application.OpenURL(adLinkString);
				}
    		}
			else
			{
				// With the three flags clear, the paging pass runs from the next frame.
				isTitleScreen = false;
				// The full-screen title is hidden and the in-menu title shown.
				GUIScreenInitialTitle.gameObject.active = false;
				GUITextureTouchScreen.enabled = false;
				audio.PlayOneShot(titleScreenSound);
				GUIScreenTitle.gameObject.active = true;

				//Leave the initial main menu active to respond to the in game menus
				mercenaryLock1.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				// Only these six locks are activated here; the others receive ActivateButton on
				// the next handled release.
				mercenaryLock2.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				overwatchLock1.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				overwatchLock2.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				coastguardLock1.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				coastguardLock2.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);

				//Leave the encyclopaedia button active
				titleObjects.SetActiveRecursively(true);
				// The coin count is shown once the menu opens.
				coinText.guiText.enabled = true;
				
				// Starts the shared theme of pages 1 to 6, unless it is already loaded.
				AudioTheme("gunClubSound");
				// ChangeGunPage(1) is started, but currentPage is not written here.
				StartCoroutine(ChangeGunPage(1));

				// Transactions are restored only when the device reports some network
				// reachability.
				if(Application.internetReachability != NetworkReachability.NotReachable)
				{
					// RestoreTransactions runs as a coroutine alongside the menu.
					StartCoroutine(RestoreTransactions());
				}
			}
		}
		
		//Check for any input
		if(itunesLoader.active == false)
		{
			// This pass runs on every frame, on the title screens as well as in the menu, as long
			// as itunesLoader is inactive.
			if(Input.GetMouseButton(0))
			{
				// The held position is stored each frame, before SlideTouch runs.
				mouseX = Input.mousePosition.x;
				mouseY = Input.mousePosition.y;

				if(canSlide)
				{
					// SlideTouch runs on each frame the button is held and canSlide is true.
					SlideTouch();
				}
			}
			
			// On the release that opens the menu from the title, this block also runs in the same
			// frame, so its ray can hit a button if loadGun and loadGunCheck are both set.
			if(Input.GetMouseButtonUp(0))
			{
			   	// Arrows hidden on pages 23 and 24, or by the sale page, are shown again on
			   	// release, but only for pages 0 to 23.
			   	if(!GUITextureNavArrows.enabled)
			   	{
			   		if(currentPage >= 0 && currentPage <= 23)
			   			GUITextureNavArrows.enabled = true;
				}

				// The ray starts at the main camera and passes through the release point.
				Ray clickRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit clickHit = new RaycastHit();
				
				// If nothing is hit within rayDistance, no click runs, but the flag resets below
				// still happen.
				if(Physics.Raycast(clickRay, out clickHit, rayDistance))
				{
					//Stops noisy play by loading each item once the user lifts off, preventing overlapping
					if(loadGun == true && loadGunCheck == true)
					{
						// Colliders are matched by GameObject name, so renaming an object in the
						// scene disconnects its button.
						if(clickHit.collider.name == "AudioButtonCollider")
						{
							if(audioIsOn)
							{
								audioIsOn = false;
								audioButton.texture = audioOffTexture;
								// Music is paused, and the choice is saved as 0 under MenuSound.
								menuSound.Pause();

								// Stored so the choice outlasts the scene.
								PlayerPrefs.SetInt("MenuSound", 0);
							}
							else
							{
								audioIsOn = true;
								audioButton.texture = audioOnTexture;
								PlayerPrefs.SetInt("MenuSound", 1);
								// The choice is saved as 1, and playback starts.
								menuSound.Play();
							}
						}						

						// This and EncyclopaediaButton both load Encyclopaedia; this one does not
						// check delayLobbyLock.
						if(clickHit.collider.name == "BookButtonCollider")
						{
							//Perform the encyclopaedia code
							audio.PlayOneShot(gunSelectedSound);
							PlayerPrefs.SetString("LoadLevel", "Encyclopaedia");
							// The level name is written to LoadLevel before the Loading scene is
							// requested, so the key must be set first.
							Application.LoadLevel("Loading");
						}

						// Opens the store by the salePage shortcut.
						if(clickHit.collider.name == "CoinButtonCollider")
						{
							audio.PlayOneShot(gunSelectedSound);

							//Open the store
							Shortcut("salePage");
						}
					
						// Gun buttons are looked up only on their own page, so a neighbour page's
						// button showing at the screen edge does nothing.
						if(currentPage == 1)
						{
							if(clickHit.collider.name == "OldColtButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								// OldColtButton loads OldColtConversion; button names and level
								// names need not match.
								PlayerPrefs.SetString("LoadLevel", "OldColtConversion");
								Application.LoadLevel("Loading");
							}
							//Colt
							else if(clickHit.collider.name == "ColtButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "SilencedColt");
								// The Colt also writes loadSilenced as No beside its level name.
								PlayerPrefs.SetString("loadSilenced", "No");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "UziButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Uzi");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "MagnumButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Magnum");
								Application.LoadLevel("Loading");
							}
							//Deagle
							else if(clickHit.collider.name == "DeagleButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Deagle");
								Application.LoadLevel("Loading");
							}
							//MP5
							else if(clickHit.collider.name == "MP5Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								// MP5Button loads MP5-Mark2.
								PlayerPrefs.SetString("LoadLevel", "MP5-Mark2");
								Application.LoadLevel("Loading");
							}
						}
						else if(currentPage == 2)
						{
							// Page 2 has four buttons.
							if(clickHit.collider.name == "ShotgunButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Shotgun");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "M16Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "M16");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "AK47Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "AK47");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "ARXButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Arx");
								Application.LoadLevel("Loading");
							}
						}
						else if(currentPage == 3)
						{
							// Page 3 has five buttons.
							if(clickHit.collider.name == "FlamerButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Flamer");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "MinigunButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Minigun");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "GrenadeButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Grenade");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "AWPButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Awp");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "ChainsawButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Chainsaw");
								Application.LoadLevel("Loading");
							}
						}
						else if(currentPage == 4)
						{
							// Page 4 has seven buttons.
							if(clickHit.collider.name == "M60Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "M60");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "Spas12Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Spas12");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "Glock18Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Glock18");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "SuperVButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "SuperV");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "MG3Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "MG3");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "MP7Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "MP7");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "M203Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "M203");
								Application.LoadLevel("Loading");
							}
						}
						else if(currentPage == 5)
						{
							// Page 5 has six buttons; the page 6 branch after it handles no
							// colliders.
							if(clickHit.collider.name == "M1903Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "M1903");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "HKP8Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "HKP8");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "Colt1860Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "Colt1860");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "LR308Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "LR308");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "ACRButton")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "ACR");
								Application.LoadLevel("Loading");
							}
							else if(clickHit.collider.name == "M4A1Button")
							{
								audio.PlayOneShot(gunSelectedSound);
								PlayerPrefs.SetString("LoadLevel", "M4A1");
								Application.LoadLevel("Loading");
							}
						}
						else if(currentPage == 6)
						{
							
						}
						else if(currentPage == 7)
						{
							// Gun clicks need the pack just as the paging pass does, and the same
							// test key can set the flag here.
							if(!hasAlliedWeaponPack)
							{
								if(PlayerPrefs.GetInt("testAllied") == 1)
								{
									hasAlliedWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasAlliedWeaponPack == true)
							{
								if(clickHit.collider.name == "SMGButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "SMG");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M1GarandButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M1Garand");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "SVT40Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "SVT40");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "StenButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Sten");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M3Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M3");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "PPSH41Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "PPSH41");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 8)
						{
							if(!hasAxisWeaponPack)
							{
								if(PlayerPrefs.GetInt("testAxis") == 1)
								{
									hasAxisWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasAxisWeaponPack == true)
							{
								if(clickHit.collider.name == "MP44Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "MP44");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "WaltherP39Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									// WaltherP39Button loads P38.
									PlayerPrefs.SetString("LoadLevel", "P38");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "MP40Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "MP40");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M24GrenadeButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M24");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "FG42Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "FG42");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "KAR98Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Kar98");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == (9) || currentPage == (10))
						{
							// Pages 9 and 10 share one heavy button list, so either page answers
							// any of its names.
							if(!hasHeavyWeaponPack)
							{
								if(PlayerPrefs.GetInt("testHeavy") == 1)
								{
									hasHeavyWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasHeavyWeaponPack == true)
							{
								if(clickHit.collider.name == "Browning30CalButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Browning30Cal");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M107Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M107");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "BrenButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Bren");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "MGL140Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "MGL140");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "RPG7Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "RPG7");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "PIATButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "PIAT");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 11)
						{
							// testSwat gates page 11's six buttons.
							if(!hasSwatWeaponPack)
							{
								if(PlayerPrefs.GetInt("testSwat") == 1)
								{
									hasSwatWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasSwatWeaponPack == true)
							{
								if(clickHit.collider.name == "M1014Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M1014");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M4Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M4");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M14Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M14");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "AG36Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "AG36");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "P90Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "P90");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "FlashBangButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "FlashBang");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 12 || currentPage == 13)
						{
							// Pages 12 and 13 share the modern list of seven buttons.
							if(!hasModernWeaponPack)
							{
								if(PlayerPrefs.GetInt("testModern") == 1)
								{
									hasModernWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasModernWeaponPack == true)
							{
								if(clickHit.collider.name == "M200Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M200");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M249Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M249");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "ScarButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Scar");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "AUGButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "AUG");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "Tar21Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Tar21");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "AA12Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "AA12");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "F2000Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "F2000");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 14)
						{
							// testSpecial gates page 14's six buttons.
							if(!hasSpecialWeaponPack)
							{
								if(PlayerPrefs.GetInt("testSpecial") == 1)
								{
									hasSpecialWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasSpecialWeaponPack == true)
							{
								if(clickHit.collider.name == "UMP45Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "UMP45");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M9Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M9");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "HK417Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "HK417");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M240Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M240");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "HK416Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "HK416");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M202A1Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M202A1");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 15)
						{
							// testMafia gates page 15's seven buttons.
							if(!hasMafiaWeaponPack)
							{
								if(PlayerPrefs.GetInt("testMafia") == 1)
								{
									hasMafiaWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasMafiaWeaponPack == true)
							{
								if(clickHit.collider.name == "SW357Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "SW357");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M1928Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M1928");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M38Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M38");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "DoubleBarrelButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "DoubleBarrel");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "MolotovButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Molotov");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "MakarovButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Makarov");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "BaseballBatButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "BattleBat");
									// BaseballBatButton loads BattleBat.
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 16)
						{
							// testPistol gates page 16's seven buttons.
							if(!hasPistolWeaponPack)
							{
								if(PlayerPrefs.GetInt("testPistol") == 1)
								{
									hasPistolWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasPistolWeaponPack == true)
							{
								if(clickHit.collider.name == "PPKButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "PPK");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "CDS38Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "CDS38");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "P08Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "P08");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "Mateba6Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Mateba6");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "AutoMag180Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "AutoMag180");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "P99Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "P99");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "Vz61Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Vz61");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 17 || currentPage == 18)
						{
							// Pages 17 and 18 share the western list of nine buttons.
							if(!hasWesternWeaponPack)
							{
								if(PlayerPrefs.GetInt("testWestern") == 1)
								{
									hasWesternWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasWesternWeaponPack == true)
							{
								if(clickHit.collider.name == "VolcanicButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Volcanic");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "Colt1851Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Colt1851");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M1887Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M1887");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "GatlingButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Gatling");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "TNTButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "TNT");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "RevolvingRifleButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "RevolvingRifle");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "SWModel3Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "SWModel3");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "Sharps1874Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Sharps1874");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "DeringerButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Deringer");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 19 || currentPage == 20)
						{
							// Pages 19 and 20 share the mercenary list of eight buttons.
							if(!hasMercenaryWeaponPack)
							{
								if(PlayerPrefs.GetInt("testMercenary") == 1)
								{
									hasMercenaryWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasMercenaryWeaponPack == true)
							{
								if(clickHit.collider.name == "UziSMGButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "UziSMG");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "AK74Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "AK74");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "FamasButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Famas");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "GalilButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Galil");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "50CalTurretButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "50CalTurret");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "DragunovButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Dragunov");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "CrossbowButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Crossbow");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "AT4Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "AT4");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 21 || currentPage == 22)
						{
							// Pages 21 and 22 share the overwatch list of eight buttons.
							if(!hasOverwatchWeaponPack)
							{
								if(PlayerPrefs.GetInt("testOverwatch") == 1)
								{
									hasOverwatchWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasOverwatchWeaponPack == true)
							{
								if(clickHit.collider.name == "SR25Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "SR25");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M72Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M72");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "BoforsButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Bofors");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M102Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M102");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "MortarButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Mortar");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "GAU12Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "GAU12");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "GAU4Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "GAU4");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "FNFalButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "FNFal");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 23 || currentPage == 24)
						{
							// Pages 23 and 24 share the coastguard list of eight buttons.
							if(!hasCoastGuardWeaponPack)
							{
								if(PlayerPrefs.GetInt("testCoastGuard") == 1)
								{
									hasCoastGuardWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasCoastGuardWeaponPack == true)
							{
								if(clickHit.collider.name == "M870Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M870");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M2Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M2");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "MP5KButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "MP5K");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "Mk38Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Mk38");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M79Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M79");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "HKGMGButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "HKGMG");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "P226Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "P226");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M14EBRButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M14EBR");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 25 || currentPage == 26)
						{
							// The slide steps above stop at page 24, and no easing branch handles
							// higher pages; these buttons answer when currentPage is 25 or 26 and
							// the pirate flag is set.
							if(!hasPirateWeaponPack)
							{
								if(PlayerPrefs.GetInt("testPirate") == 1)
								{
									hasPirateWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasPirateWeaponPack == true)
							{
								if(clickHit.collider.name == "BombButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Bomb");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "CannonButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Cannon");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "NavyFlintlockButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "NavyFlintlock");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "BrownBessButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "BrownBess");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "PocketFlintlockButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "PocketFlintlock");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "1777CorrigeButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "1777Corrige");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "BlunderbussButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Blunderbuss");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "DoubleBarrelFlintlockButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "DoubleBarrelFlintlock");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 27 || currentPage == 28)
						{
							// Pages 27 and 28 share the list gated by testSas.
							if(!hasSasWeaponPack)
							{
								if(PlayerPrefs.GetInt("testSas") == 1)
								{
									hasSasWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasSasWeaponPack == true)
							{
								if(clickHit.collider.name == "Mac11Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Mac11");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "L85A2Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "L85A2");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "G36CButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "G36C");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M16A4Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M16A4");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "AG3F2Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									// This entry writes two keys, LoadAG3F2 = 1 and the level name
									// HKG3, so the button's name and the level it loads differ.
									PlayerPrefs.SetInt("LoadAG3F2", 1);
									PlayerPrefs.SetString("LoadLevel", "HKG3");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "BrowningHPButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "BrowningHP");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M870TacticalButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M870Tactical");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "FGM148Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "FGM148");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "L115A3Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "L115A3");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 29 || currentPage == 30 || currentPage == 31)
						{
							// Three pages, 29 to 31, share the list gated by testRail.
							if(!hasRailWeaponPack)
							{
								if(PlayerPrefs.GetInt("testRail") == 1)
								{
									hasRailWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasRailWeaponPack == true)
							{
								if(clickHit.collider.name == "ML20Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "ML20");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M1915-305mmButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M1915-305mm");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "DP-28Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "DP-28");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "SKSButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "SKS");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "AZP-57mmButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetInt("LoadAG3F2", 1);
									PlayerPrefs.SetString("LoadLevel", "AZP-57mm");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "Zis3Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Zis3");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "MosinNagantButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "MosinNagant");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "MaximM4Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "MaximM4");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "ZPU4Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "ZPU4");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "21KButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "21K");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 32 || currentPage == 33)
						{
							// Pages 32 and 33 share the list gated by testNavy.
							if(!hasNavyWeaponPack)
							{
								if(PlayerPrefs.GetInt("testNavy") == 1)
								{
									hasNavyWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasNavyWeaponPack == true)
							{
								if(clickHit.collider.name == "MP5SD3Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "MP5SD3");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "Mk18Mod0Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Mk18Mod0");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "USPButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "USP");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "Mk11Mod0Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Mk11Mod0");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M14SocomButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetInt("LoadAG3F2", 1);
									PlayerPrefs.SetString("LoadLevel", "M14Socom");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "590A1Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "590A1");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "Mk43Mod0Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Mk43Mod0");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M4TacticalButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M4Tactical");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 34 || currentPage == 35)
						{
							// Pages 34 and 35 share the list gated by testVietnam1.
							if(!hasVietnam1WeaponPack)
							{
								if(PlayerPrefs.GetInt("testVietnam1") == 1)
								{
									hasVietnam1WeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasVietnam1WeaponPack == true)
							{
								if(clickHit.collider.name == "M1911A1Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M1911A1");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M1CarbineButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M1Carbine");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M21Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M21");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M1919A6Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M1919A6");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M2FlamethrowerButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetInt("LoadAG3F2", 1);
									PlayerPrefs.SetString("LoadLevel", "M2Flamethrower");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "IthacaButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Ithaca");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M26Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M26");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M3A1TacticalButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M3A1Tactical");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M18A1Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M18A1");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 36 || currentPage == 37)
						{
							// Pages 36 and 37 share the list gated by testVietnam2.
							if(!hasVietnam2WeaponPack)
							{
								if(PlayerPrefs.GetInt("testVietnam2") == 1)
								{
									hasVietnam2WeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasVietnam2WeaponPack == true)
							{
								if(clickHit.collider.name == "MAT49Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "MAT49");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "K50MButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "K50M");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "TT-33Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "TT-33");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "Vz58Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Vz58");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "RPDButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetInt("LoadAG3F2", 1);
									PlayerPrefs.SetString("LoadLevel", "RPD");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "PPS43Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "PPS43");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M1895Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M1895");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "RDG5Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "RDG5");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "Strela2Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Strela2");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 38 || currentPage == 39)
						{
							// Pages 38 and 39 share the list gated by testUrbanWarfare.
							if(!hasUrbanWarfareWeaponPack)
							{
								if(PlayerPrefs.GetInt("testUrbanWarfare") == 1)
								{
									hasUrbanWarfareWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasUrbanWarfareWeaponPack == true)
							{
								if(clickHit.collider.name == "M27IARButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M27IAR");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "XM8Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "XM8");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "VSSVintorezButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "VSSVintorez");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "TMPButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "TMP");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "PSG1Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "PSG1");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "AS50Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "AS50");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "StrikerButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "Striker");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "USAS12Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "USAS12");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 40 || currentPage == 41)
						{
							// Pages 40 and 41 share the list gated by testHunting.
							if(!hasHuntingWeaponPack)
							{
								if(PlayerPrefs.GetInt("testHunting") == 1)
								{
									hasHuntingWeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasHuntingWeaponPack == true)
							{
								if(clickHit.collider.name == "MR1CarbineButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "MR1Carbine");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "MSR-15Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "MSR-15");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "CompoundBowButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "CompoundBow");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "XVR460Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "XVR460");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "CompoundCrossBowButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "CompoundCrossbow");
									// CompoundCrossBowButton loads CompoundCrossbow, with a
									// different letter case.
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "G2ContenderRifleButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "G2Contender");
									// Two buttons load G2Contender; LoadG2Pistol tells them apart,
									// 0 here for the rifle button.
									PlayerPrefs.SetInt("LoadG2Pistol", 0);
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "G2ContenderPistolButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "G2Contender");
									// 1 for the pistol button.
									PlayerPrefs.SetInt("LoadG2Pistol", 1);
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M40A3Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M40A3");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "M6SurvivalButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "M6Survival");
									Application.LoadLevel("Loading");
								}
							}
						}
						else if(currentPage == 42 || currentPage == 43)
						{
							// Pages 42 and 43 share the list gated by testSpetsnaz1.
							if(!hasSpetsnaz1WeaponPack)
							{
								if(PlayerPrefs.GetInt("testSpetsnaz1") == 1)
								{
									hasSpetsnaz1WeaponPack = true;
								}
							}

							//Move onto the first page
							if(hasSpetsnaz1WeaponPack == true)
							{
								if(clickHit.collider.name == "AK12Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "AK12");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "PP19Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "PP19");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "MP445Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "MP445");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "RPKButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "RPK");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "VSK94Button")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "VSK94_9A91");
									// VSK94Button loads VSK94_9A91 and also writes
									// LoadVSK94Version as 1.
									PlayerPrefs.SetInt("LoadVSK94Version", 1);
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "SR2MVereskButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									PlayerPrefs.SetString("LoadLevel", "SR2MVeresk");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "SaritchButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									// SaritchButton loads Saritch308.
									PlayerPrefs.SetString("LoadLevel", "Saritch308");
									Application.LoadLevel("Loading");
								}
								else if(clickHit.collider.name == "ASValButton")
								{
									audio.PlayOneShot(gunSelectedSound);
									// ASValButton loads AS-VAL.
									PlayerPrefs.SetString("LoadLevel", "AS-VAL");
									Application.LoadLevel("Loading");
								}
							}
						}

						// These buttons are checked on any page, after the page lists, and only
						// while delayLobbyLock is false.
						if(clickHit.collider.name == "ShowOffersButton" && !lobbyLock.delayLobbyLock)
						{
							audio.PlayOneShot(gunSelectedSound);
							// A collection and an unload of unused assets run just before the
							// offer wall opens.
							System.GC.Collect();
							Resources.UnloadUnusedAssets();
							// TapjoyAndroid shows the offer wall.
							TapjoyAndroid.showOffers();
						}

						// The same memory release precedes the virtual goods screen.
						if(clickHit.collider.name == "ShowVirtualGoodsButton" && !lobbyLock.delayLobbyLock)
						{
							audio.PlayOneShot(gunSelectedSound);
							System.GC.Collect();
							Resources.UnloadUnusedAssets();
							TapjoyAndroid.showVirtualGoods();
						}

						//Sync Coins Button in top left
						if(clickHit.collider.name == "SyncCoinsButton")
						{
							audio.PlayOneShot(gunSelectedSound);
							// Nothing is synced here: the request is left in PlayerPrefs under
							// Command.
							PlayerPrefs.SetString("Command", "SyncCoins");
						}

						// The same destination as the book collider, but this one respects
						// delayLobbyLock.
						if(clickHit.collider.name == "EncyclopaediaButton" && !lobbyLock.delayLobbyLock)
						{
							audio.PlayOneShot(gunSelectedSound);
							PlayerPrefs.SetString("LoadLevel", "Encyclopaedia");
							Application.LoadLevel("Loading");
						}

						if(clickHit.collider.name == "BottomQuickLinkButton" && !lobbyLock.delayLobbyLock)
						{
							audio.PlayOneShot(gunSelectedSound);
							// The bottom and top quick links both go to startMenu.
							Shortcut("startMenu");
						}

						if(clickHit.collider.name == "TopQuickLinkButton" && !lobbyLock.delayLobbyLock)
						{
							audio.PlayOneShot(gunSelectedSound);
							// Same action as the bottom quick link.
							Shortcut("startMenu");
						}
					}
				}
			
				// These resets run on each handled release, whether or not the ray hit anything,
				// ending any drag or scroll so the next frame eases again.
				slideOffsetCalc = false;
				userSliding = false;
				
				// Both store-scroll flags clear together.
				inAppScrolling = false;
				inAppScrollingBar = false;
				
				// Product scrolling also ends on release.
				productScrolling = false;
				
				// Set after the clicks above have been read, so it does not gate this release.
				loadGun = true;
				// DontRequireReceiver lets objects without an ActivateButton handler receive the
				// message without an error.
				titleObjects.BroadcastMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				// Each lock is sent ActivateButton on each handled release.
				alliedLock.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);	
				axisLock.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				heavyLock1.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				heavyLock2.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);	
				swatLock.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);	
				modernLock1.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				modernLock2.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				specialLock.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				mafiaLock.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				pistolLock.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				pistolLock.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);	
				westernLock1.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				westernLock2.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				mercenaryLock1.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				mercenaryLock2.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				overwatchLock1.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				overwatchLock2.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				coastguardLock1.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
				coastguardLock2.SendMessage("ActivateButton",SendMessageOptions.DontRequireReceiver);
			}
		}
		
		/// --------------------------------------------------
		/// Back to main menu or simple quit code
		/// ---------------------------------------------------
		
		//Quick code to check for the back button (Android, test in xcode too).
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Page -1 also counts as not 0, so from the sale page Escape goes to the start menu.
			// This check also runs on the title screens, where it goes by whatever currentPage
			// holds.
			if(currentPage != 0)
			{
			   	audio.PlayOneShot(gunSelectedSound);
				// Returns to the start menu by shortcut.
				Shortcut("startMenu");
			}
			else
			{
			   	audio.PlayOneShot(gunSelectedSound);
				// From the title page, Escape quits the application.
				Application.Quit();
			}
		}	
	}
}
