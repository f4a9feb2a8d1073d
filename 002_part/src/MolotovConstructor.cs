/*
 * Runs a touch scene where the player opens a matchbox, strikes a match by dragging it, lights a
 * bottle's cloth with it and throws the bottle by releasing a drag. Update turns input into calls:
 * a release throws a lit bottle or raycasts for the matchbox, and a held press drives SlideTouch,
 * which moves the match, builds heat and lights match and bottle. The boolean fields are state
 * shared across these methods and coroutines. Explode, sent by GroundCollision, hides the bottle
 * and starts NewGrenadeTimer, which slides in a fresh one and clears its flags; TutorialStep swaps
 * overlay textures and fades a handle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MolotovConstructor : MonoBehaviour
{
	public AudioClip explode;
	public AudioClip matchLightSound;
	public AudioClip molotovLightSound;
	public AudioClip matchFlickSound;
	public AudioClip molotovThrowSound;
	public AudioClip menuSound1;
	public AudioClip menuSound2;
	public GameObject gunBody;
	public GameObject molotovParent;
	public GameObject cloth;
	public GameObject matchCollider;
	public GameObject matchBoxParent;
	public GameObject hiddenMatch;
	public GameObject stripCollider;
	public BoxCollider bottleCollider;
	public Transform bottleTransform;
	public GameObject matchBox;
	public GameObject useableMatch;
	public GameObject matchBoxTray;
	public ParticleEmitter matchFlameEmitter;
	public ParticleAnimator matchFlameAnimator;
	public ParticleEmitter matchSparkEmitter;
	public ParticleAnimator matchSparkAnimator;
	public ParticleEmitter explosionParticleEmitter;
	public ParticleAnimator explosionParticleAnimator;
	public Rigidbody bottleRigidBody;
	public GameObject flashScreen;
	public ParticleEmitter flameEmitter;
	public ParticleAnimator flameAnimator;
	public Camera mainCamera;
	public Transform cameraTransform;
	public GUITexture guiPanel;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public GUITexture TutorialHandle;
	public GUITexture TutorialArrow;
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	public float arrowDestination = 0;
	public bool firstTouch = false;
	public bool isAlight = false;
	public bool matchIsAlight = false;
	public bool smashed = false;
	public bool isThrown = false;
	public bool clothIsBlack = false;
	public bool matchBoxAnimating = false;
	public bool matchBoxOnFloor = true;
	public bool matchBoxIsOpen = false;
	public bool matchBoxIsStrikeable = false;
	public bool matchBoxIsGone = false;
	public bool matchNeedsGuiding = false;
	public bool isFiring = false;
	public bool isBusy = false;
	public bool userSliding = false;
	public bool slideOffsetCalc = false;
	public float matchStripPosition = 0;
	public bool matchTouched = false;
	public Vector3 matchTouchOriginal;
	public Vector3 matchOffset;
	public Vector3 matchReturnPosition;
	public Vector3 matchReturnLocalPosition;
	public Vector3 matchResetPosition;
	public Transform matchTransform;
	public float matchSparkTolerance = 0.001f;
	public float matchHeat = 0;
	public float lightMatchAtHeat = 7;
	public float slideOffset = 0;
	public float slideCalc = 0;
	public float slideReturnPosition = 0;
	public float fallingAcceleration = 0.0001f;
	public float fallingIncrement = 0.0001f;
	public float xMultiplier = 10;
	public float yMultiplier = 1;
	public float zMultiplier = 1;
	public float myAccelerometer1 = 0;
	public float myAccelerometer2 = 0;
	public float myAccelerometer3 = 0;
	public float lastTime = 0;
	public int shake = 0;
	public Vector3 velocityCache = new Vector3( 0, 0, 0 );
	public Vector3 bottleParentReturnPosition;
	public Vector3 bottleParentReturnRotation;
	public Vector3 molotovVector;
	public bool exploded = false;
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	public int handleFingerId = 999;
	public int pinFingerId = 444;
	private int mouseX;
	private int mouseY;
	private float touch1 = 0;
	private float touch2 = 0;
	private float touch3 = 0;
	public float animationFrameTime = 0.016f;
	public Vector3 originalCameraPosition;
	public Transform pinTransform;
	public Vector3 originalPinPosition;
	public Vector3 originalPinRotation;
	public Transform handleTransform;
	public Vector3 originalHandlePosition;
	public Transform ringTransform;
	public Vector3 originalRingRotation;
	public Vector2 touchLocation;
	public Vector2 previousTouchLocation;
	public float speed = 5.0f;
	private Vector3 fingerPos = default(Vector3);
	
	/// <summary>
	/// Ends the analytics session on pause, allowing a 120000 ms continue window, and starts one on
	/// resume.
	/// </summary>
	public virtual void OnApplicationPause( bool paused )
	{
		var alwaysTrue = true;
		if( paused == alwaysTrue )
		{
			FlurryAndroid.setContinueSessionMillis( 120000 );
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession( "YOUR_FLURRY_API_KEY" );
		}
	}
	
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent( "Launched Gun - Molotov", false );
		// Gravity points along +x, the axis the lit match falls along in Update and the new bottle
		// slides along in NewGrenadeTimer.
		Physics.gravity = new Vector3( 1, 0, 0 );
		Screen.orientation = ScreenOrientation.Landscape;
		// The positions saved here are what ResetMatches and NewGrenadeTimer restore.
		originalCameraPosition = mainCamera.transform.position;
		cameraTransform = mainCamera.transform;
		slideCalc = slideReturnPosition;
		matchReturnLocalPosition = matchTransform.localPosition;
		matchReturnPosition = matchTransform.position;
		matchResetPosition = matchTransform.position;
		bottleParentReturnPosition = molotovParent.transform.position;
		bottleParentReturnRotation = molotovParent.transform.localEulerAngles;
		Time.timeScale = 1;
		// Parenting the flame to the usable match makes it follow the match as SlideTouch drags
		// it.
		matchFlameEmitter.transform.parent = useableMatch.transform;
	}
	
	public virtual void FixedUpdate()
	{
		// Each axis is low-pass filtered (10% new, 90% old) and the raw reading minus that average
		// is the sudden change: filtered x 0 and a reading of 3 give filtered 0.3 and dx 2.7.
		myAccelerometer1 = ( ( Input.acceleration.x * 0.1f ) + ( myAccelerometer1 * 0.9f ) );
		myAccelerometer2 = ( ( Input.acceleration.y * 0.1f ) + ( myAccelerometer2 * 0.9f ) );
		myAccelerometer3 = ( ( Input.acceleration.z * 0.1f ) + ( myAccelerometer3 * 0.9f ) );
		var dx = ( Input.acceleration.x - myAccelerometer1 );
		var dy = ( Input.acceleration.y - myAccelerometer2 );
		var dz = ( Input.acceleration.z - myAccelerometer3 );
		var acceleration = Mathf.Sqrt( ( ( ( dx * dx ) + ( dy * dy ) ) + ( dz * dz ) ) );
		// A shake counts when the change reaches 2.2 and more than 0.25 s have passed since the
		// last count.
		if( !( acceleration < 2.2f ) && !( Time.time <= ( lastTime + 0.25f ) ) )
		{
			++shake;
			lastTime = Time.time;
		}
	}
	
	public virtual void Update()
	{
		// Tilt pushes the bottle flame: device y becomes force x and negated device x becomes
		// force y, scaled by 0.05.
		flameAnimator.force = ( new Vector3( Input.acceleration.y, -( Input.acceleration.x ), 0 ) * 0.05f );
		if( matchIsAlight )
		{
			if( !matchTouched )
			{
				// An untouched lit match falls along +x with a growing step; starting at 0.0001
				// with increment 0.0001, successive frames move it 0.0002, 0.0003 and so on.
				fallingAcceleration += fallingIncrement;
				var matchPos = matchTransform.position;
				matchPos.x = ( matchTransform.position.x + fallingAcceleration );
				matchTransform.position = matchPos;
			}
			// Checked even while the match is held, so dragging a lit match past x 0.3 also resets
			// it.
			if( !( matchTransform.position.x <= 0.3f ) )
			{
				ResetMatches();
			}
		}
		// The throw on release scales this cached last nonzero velocity rather than the
		// release-frame value.
		if( ( isAlight && ( bottleRigidBody.velocity != Vector3.zero ) ) )
		{
			velocityCache = bottleRigidBody.velocity;
		}
		if( ( Input.GetKeyUp( KeyCode.Escape ) && firstTouch ) )
		{
			PlayerPrefs.SetString( "LoadLevel", "GunSelection3" );
			audio.PlayOneShot( menuSound1 );
			Application.LoadLevel( "Loading" );
		}
		if( ( Input.GetMouseButtonDown( 0 ) && firstTouch ) )
		{
			downX = ( ( int )Input.mousePosition.x );
			downY = ( ( int )Input.mousePosition.y );
			fingerPos = Input.mousePosition;
			CheckBackToGunSelection();
		}
		// The first release only sets firstTouch; until then Escape and presses are ignored.
		if( Input.GetMouseButtonUp( 0 ) )
		{
			if( firstTouch )
			{
				upX = ( ( int )Input.mousePosition.x );
				upY = ( ( int )Input.mousePosition.y );
				// One throw per bottle: it needs a lit, unthrown, still moving bottle;
				// NewGrenadeTimer clears isThrown for the next one.
				if( ( ( isAlight && !( isThrown ) ) && ( bottleRigidBody.velocity != Vector3.zero ) ) )
				{
					isThrown = true;
					bottleRigidBody.useGravity = true;
					// Force is the cached velocity scaled by 10 on x and 1 on y plus a small fixed
					// z push; integer Random.Range gives each torque axis 0 to 9.
					bottleRigidBody.AddForce( ( xMultiplier * velocityCache.x ), ( yMultiplier * velocityCache.y ), ( 0.01f * zMultiplier ) );
					bottleRigidBody.AddTorque( Random.Range( 0, 10 ), Random.Range( 0, 10 ), Random.Range( 0, 10 ) );
				}
				CheckColliders();
				// Clearing matchTouched makes the next drag re-anchor in SlideTouch and lets a lit
				// match resume falling.
				matchTouched = false;
				userSliding = false;
			}
			else
			{
				firstTouch = true;
			}
		}
		// Records the current press position.
		if( ( Input.GetMouseButtonDown( 0 ) && firstTouch ) )
		{
			fingerPos = Input.mousePosition;
		}
		if( ( Input.GetMouseButton( 0 ) && firstTouch ) )
		{
			mouseX = ( ( int )Input.mousePosition.x );
			mouseY = ( ( int )Input.mousePosition.y );
			SlideTouch();
		}
	}
	
	/// <summary>
	/// Returns the matchbox to its untouched state: flags and heat cleared, box back on the floor
	/// so CheckColliders can reopen it, drag match hidden at its Start position, Reset animation
	/// played.
	/// </summary>
	public virtual void ResetMatches()
	{
		fallingAcceleration = 0.0001f;
		hiddenMatch.renderer.enabled = true;
		matchFlameEmitter.emit = false;
		matchBoxOnFloor = true;
		matchBoxIsStrikeable = false;
		matchBoxIsOpen = false;
		matchIsAlight = false;
		matchHeat = 0;
		useableMatch.SetActiveRecursively( false );
		matchTransform.position = matchResetPosition;
		matchBox.animation.Play( "Reset" );
	}
	
	public virtual IEnumerator DarkenCloth()
	{
		// Darkens grey 0.5 by 0.01 every 0.192 s down to 0.1, about 40 steps or 7.7 s; exploded
		// stops it early and NewGrenadeTimer restores 0.5.
		var colourRef = 0.5f;
		while( colourRef > 0.1f )
		{
			cloth.renderer.material.color = new Vector4( colourRef, colourRef, colourRef, 0 );
			yield return new WaitForSeconds( 0.192f );
			if( exploded )
			{
				yield break;
			}
			colourRef -= 0.01f;
		}
	}
	
	/// <summary>
	/// A press on the GUI panel leaves the scene the same way as Escape, storing GunSelection3
	/// under LoadLevel before loading the Loading scene.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
		if( guiPanel.guiTexture.HitTest( fingerPos ) )
		{
			PlayerPrefs.SetString( "LoadLevel", "GunSelection3" );
			audio.PlayOneShot( menuSound1 );
			Application.LoadLevel( "Loading" );
		}
	}
	
	public virtual void CheckTutorial()
	{
		// Mouse coordinates start at the bottom-left, so this fixed pixel test takes presses right
		// of 440 and above 280 whatever the screen size.
		if( ( downX > 440 && downY > 280 ) )
		{
			ToggleTutorialObjects();
		}
	}
	
	public virtual void ToggleTutorialObjects()
	{
		// Turning on redraws the current step; turning off hides text and arrow and fades the
		// handle only if it is shown.
		if( !( isTutorialOn ) )
		{
			isTutorialOn = true;
			tutorialText.enabled = true;
			TutorialStep( tutorialStep );
			return;
		}
		isTutorialOn = false;
		tutorialText.enabled = false;
		TutorialArrow.enabled = false;
		if( TutorialHandle.enabled )
		{
			StartCoroutine_Auto( FadeOutGUITexture( TutorialHandle ) );
		}
	}
	
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		// Each tick moves the arrow deltaTime × 4 of the remaining distance, easing toward
		// arrowDestination; the loop ends once step 2 or the tutorial is left.
		while( tutorialStep == 2 && isTutorialOn )
		{
			var arrowPos = arrowTransform.position;
			arrowPos.y = Mathf.Lerp( arrowTransform.position.y, arrowDestination, Time.deltaTime * 4 );
			arrowTransform.position = arrowPos;
			yield return new WaitForSeconds( 0.016f );
		}
	}
	
	public virtual void CheckColliders()
	{
		var raycast = Camera.main.ScreenPointToRay( Input.mousePosition );
		var hit = new RaycastHit();
		if( Physics.Raycast( raycast, out hit, 5 ) )
		{
			// The box opens only from the floor and not mid-animation, and only for hits within
			// the 5-unit ray.
			if( ( hit.collider.name == "MatchBoxCollider" && !( matchBoxAnimating ) && matchBoxOnFloor ) )
			{
				StartCoroutine_Auto( GetMatches() );
			}
		}
	}
	
	public virtual IEnumerator GetMatches()
	{
		matchBoxAnimating = true;
		matchBoxOnFloor = false;
		matchBox.animation.Play( "GetMatch" );
		// The box counts as open 0.9 s into GetMatch, the state SlideTouch needs; the usable match
		// appears 1.2 s later.
		yield return new WaitForSeconds( 0.9f );
		matchBoxAnimating = false;
		matchBoxIsOpen = true;
		yield return new WaitForSeconds( 1.2f );
		matchNeedsGuiding = true;
		useableMatch.SetActiveRecursively( true );
	}
	
	public virtual IEnumerator NewGrenadeTimer()
	{
		// Four seconds after an explosion, a fresh bottle is placed 1 unit toward -x of the saved
		// parent position and reactivated.
		yield return new WaitForSeconds( 4 );
		cloth.renderer.material.color = new Vector4( 0.5f, 0.5f, 0.5f, 1 );
		molotovParent.transform.position = ( bottleParentReturnPosition + new Vector3( -1, 0, 0 ) );
		molotovParent.transform.localEulerAngles = bottleParentReturnRotation;
		molotovParent.SetActiveRecursively( true );
		yield return new WaitForSeconds( 0.4f );
		// Accelerates by 0.0004 per 0.016 s tick until the bottle reaches the saved parent x.
		while( bottleTransform.position.x < bottleParentReturnPosition.x )
		{
			molotovVector += new Vector3( 0.0004f, 0, 0 );
			bottleTransform.position = ( bottleTransform.position + molotovVector );
			yield return new WaitForSeconds( 0.016f );
		}
		// Rebound: the speed halves, then 14 ticks each keep 75% and move the bottle back along
		// -x; a speed of 0.01 becomes 0.005, then 0.00375 on the first tick.
		molotovVector *= 0.5f;
		var slideAmount = 1;
		while( slideAmount < 15 )
		{
			molotovVector *= 0.75f;
			bottleTransform.position = ( bottleTransform.position - molotovVector );
			yield return new WaitForSeconds( 0.016f );
			++slideAmount;
		}
		slideCalc = slideReturnPosition;
		exploded = false;
		isAlight = false;
		isThrown = false;
		shake = 0;
		while( bottleTransform.position.x < bottleParentReturnPosition.x )
		{
			molotovVector += new Vector3( 0.0002f, 0, 0 );
			bottleTransform.position = ( bottleTransform.position + molotovVector );
			yield return new WaitForSeconds( 0.016f );
		}
		yield return new WaitForSeconds( 1 );
		TutorialStep( 1 );
	}
	
	/// <summary>
	/// Shows the overlay and raises its tint alpha by 0.1 every 0.032 s to about 0.6, holding the
	/// GUI panel transparent meanwhile.
	/// </summary>
	public virtual IEnumerator FlashOn()
	{
		flashScreen.renderer.material.SetColor( "_TintColor", new Color( 0.5f, 0.5f, 0.5f, 0 ) );
		flashScreen.active = true;
		var flashVal = 0f;
		while( flashVal < 0.6f )
		{
			flashScreen.renderer.material.SetColor( "_TintColor", new Color( 0.5f, 0.5f, 0.5f, flashVal ) );
			var panelColor = guiPanel.color;
			var panelAlpha = 0;
			panelColor.a = panelAlpha;
			guiPanel.color = panelColor;
			yield return new WaitForSeconds( 0.032f );
			flashVal += 0.1f;
		}
	}
	
	/// <summary>
	/// Fades the tint from 0.5 by 0.025 every 0.032 s, about 20 steps, while the panel's alpha
	/// rises as 0.5 minus the tint; the overlay is then deactivated.
	/// </summary>
	public virtual IEnumerator FlashOff()
	{
		flashScreen.renderer.material.SetColor( "_TintColor", new Color( 0.5f, 0.5f, 0.5f, 0.5f ) );
		var flashVal = 0.5f;
		while( flashVal > 0 )
		{
			flashScreen.renderer.material.SetColor( "_TintColor", new Color( 0.5f, 0.5f, 0.5f, flashVal ) );
			var panelColor = guiPanel.color;
			var panelAlpha = Mathf.Abs( ( 0.5f - flashVal ) );
			panelColor.a = panelAlpha;
			guiPanel.color = panelColor;
			yield return new WaitForSeconds( 0.032f );
			flashVal -= 0.025f;
		}
		flashScreen.active = false;
	}
	
	public virtual void SlideTouch()
	{
		var raycast = Camera.main.ScreenPointToRay( Input.mousePosition );
		var hit = new RaycastHit();
		if( Physics.Raycast( raycast, out hit, 5 ) )
		{
			// Dragging needs an open or strikeable box; the first grab of an open box calls
			// StrikeMatches, which makes it strikeable, so that call runs once per box.
			if( matchBoxIsOpen || matchBoxIsStrikeable )
			{
				if( hit.collider.name == "MatchControl" )
				{
					if( !matchTouched )
					{
						if( matchBoxIsOpen )
						{
							StrikeMatches();
						}
						// The grab point and match position anchor the drag, so the match keeps
						// its offset from the finger instead of jumping to it.
						matchOffset = hit.point;
						matchTouched = true;
						matchReturnPosition = matchTransform.position;
					}
					// With the match at x 0.01 grabbed at hit x 0.20, a finger at 0.25 puts it at
					// 0.06; y works alike.
					var newMatchX = ( matchReturnPosition.x + ( hit.point.x - matchOffset.x ) );
					var matchPosX = matchTransform.position;
					matchPosX.x = newMatchX;
					matchTransform.position = matchPosX;
					var newMatchY = matchReturnPosition.y + ( hit.point.y - matchOffset.y );
					var matchPosY = matchTransform.position;
					matchPosY.y = newMatchY;
					matchTransform.position = matchPosY;
					// Only a lit match left of x -0.023 changes depth, z = -1.82 - 3.8 × (x +
					// 0.023) clamped to [-1.82, -1.65]; x -0.05 gives about -1.717.
					if( !( matchTransform.position.x >= -0.023f ) && matchIsAlight )
					{
						var newMatchZ = Mathf.Clamp( -1.82f - 3.8f * ( matchTransform.position.x + 0.023f ), -1.82f, -1.65f );
						var matchPosZ = matchTransform.position;
						matchPosZ.z = newMatchZ;
						matchTransform.position = matchPosZ;
					}
					var vTransPos = matchTransform.position;
					if( !matchIsAlight )
					{
						// The strip lies strictly between x -0.0221 and 0.0067 and y 0.409 and
						// 0.415; a frame counts if x moved more than matchSparkTolerance since the
						// last frame inside it.
						if( !( vTransPos.x <= -0.0221f ) && !( vTransPos.x >= 0.0067f ) && !( vTransPos.y <= 0.409f ) && !( vTransPos.y >= 0.415f ) )
						{
							if( !( Mathf.Abs( ( vTransPos.x - matchStripPosition ) ) <= matchSparkTolerance ) )
							{
								matchSparkEmitter.Emit( 6 );
								++matchHeat;
								audio.PlayOneShot( matchFlickSound );
								// Heat rises per counted frame, not per stroke; with
								// lightMatchAtHeat 7 the eighth counted frame lights the match.
								if( !( matchHeat <= lightMatchAtHeat ) )
								{
									matchFlameEmitter.emit = true;
									matchIsAlight = true;
									audio.PlayOneShot( matchLightSound );
									StartCoroutine_Auto( LoseMatches() );
								}
							}
							// Updated every frame in the strip, so a drag moving 0.001 or less per
							// frame never counts.
							matchStripPosition = vTransPos.x;
						}
					}
					else
					{
						// A lit match lights an unlit bottle when held strictly between x -0.08
						// and -0.06 and y 0.415 and 0.43.
						if( ( !isAlight && !( vTransPos.x <= -0.08f ) && !( vTransPos.x >= -0.06f ) && !( vTransPos.y <= 0.415f ) && !( vTransPos.y >= 0.43f ) ) )
						{
							LightMolotov();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Setting exploded stops DarkenCloth; the bottle is stopped, deactivated and its collider
	/// zeroed, 200 particles burst at the given position, and NewGrenadeTimer starts the respawn.
	/// </summary>
	public virtual void Explode( Vector3 explosionPosition )
	{
		exploded = true;
		flameEmitter.emit = false;
		bottleRigidBody.useGravity = false;
		bottleRigidBody.velocity = Vector3.zero;
		bottleRigidBody.angularVelocity = Vector3.zero;
		molotovParent.SetActiveRecursively( false );
		bottleCollider.size = new Vector3( 0, 0, 0 );
		audio.PlayOneShot( explode );
		explosionParticleEmitter.transform.position = explosionPosition;
		explosionParticleEmitter.Emit( 200 );
		StartCoroutine_Auto( NewGrenadeTimer() );
	}
	
	public virtual void LightMolotov()
	{
		isAlight = true;
		StartCoroutine_Auto( DarkenCloth() );
		audio.PlayOneShot( molotovLightSound );
		flameEmitter.Emit( 15 );
		flameEmitter.emit = true;
		// Lighting gives the bottle collider its size; Explode shrinks it back to zero.
		bottleCollider.size = new Vector3( 0.1f, 1.7f, 0.7f );
	}
	
	public virtual IEnumerator LoseMatches()
	{
		// The box plays LoseMatch one second after the match lights.
		yield return new WaitForSeconds( 1 );
		matchBox.animation.Play( "LoseMatch" );
	}
	
	public virtual void StrikeMatches()
	{
		matchBoxIsStrikeable = true;
		matchBoxIsOpen = false;
		hiddenMatch.renderer.enabled = false;
		matchBox.animation.Play( "StrikeMatch" );
		stripCollider.active = true;
	}
	
	public virtual void TutorialStep( int newStep )
	{
		// Set even when the tutorial is off, so ToggleTutorialObjects later shows the current
		// page; values outside 1 to 5 change only tutorialStep.
		tutorialStep = newStep;
		switch( tutorialStep )
		{
			case 1:
				if( !TutorialHandle.enabled && isTutorialOn )
				{
					StartCoroutine_Auto( FadeInGUITexture( TutorialHandle ) );
				}
				if( isTutorialOn )
				{
					tutorialText.enabled = true;
				}
				tutorialText.texture = tutorialStep1;
				TutorialArrow.enabled = false;
				break;
			case 2:
				if( TutorialHandle.enabled && isTutorialOn )
				{
					StartCoroutine_Auto( FadeOutGUITexture( TutorialHandle ) );
				}
				tutorialText.texture = tutorialStep2;
				// Arrow y is in GUI viewport units; it restarts at 0.5948 and AnimateArrow eases
				// it toward 0.87.
				var arrowStartY = 0.5948f;
				var arrowPos = TutorialArrow.transform.position;
				arrowPos.y = arrowStartY;
				TutorialArrow.transform.position = arrowPos;
				arrowDestination = 0.87f;
				if( isTutorialOn )
				{
					TutorialArrow.enabled = true;
					StartCoroutine_Auto( AnimateArrow() );
				}
				break;
			case 3:
				tutorialText.texture = tutorialStep3;
				TutorialArrow.enabled = false;
				var arrowResetY = 0.5948f;
				var arrowResetPos = TutorialArrow.transform.position;
				arrowResetPos.y = arrowResetY;
				TutorialArrow.transform.position = arrowResetPos;
				break;
			case 4:
				tutorialText.texture = tutorialStep4;
				if( ( isTutorialOn && !( TutorialHandle.enabled ) ) )
				{
					StartCoroutine_Auto( FadeInGUITexture( TutorialHandle ) );
				}
				break;
			case 5:
				tutorialText.enabled = false;
				if( ( isTutorialOn && TutorialHandle.enabled ) )
				{
					StartCoroutine_Auto( FadeOutGUITexture( TutorialHandle ) );
				}
				break;
		}
	}
	
	public virtual IEnumerator FadeOutGUITexture( GUITexture fadeOut )
	{
		// Lowers alpha from 0.5 by 0.025 per frame, about 20 frames, then disables the texture and
		// restores 0.5 so a later enable shows it at full strength.
		var volume = 0.5f;
		while( volume > 0 )
		{
			var alpha = volume;
			var fadeColor = fadeOut.color;
			fadeColor.a = alpha;
			fadeOut.color = fadeColor;
			yield return null;
			volume -= 0.025f;
		}
		fadeOut.enabled = false;
		var resetAlpha = 0.5f;
		var resetColor = fadeOut.color;
		resetColor.a = resetAlpha;
		fadeOut.color = resetColor;
	}
	
	public virtual IEnumerator FadeInGUITexture( GUITexture fadeIn )
	{
		// Starts transparent before enabling so the texture never appears at its old alpha.
		var startValue = 0;
		var startAlpha = startValue;
		var startColor = fadeIn.color;
		startColor.a = startAlpha;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		var volume = 0f;
		while( volume < 0.5f )
		{
			var alpha = volume;
			var fadeColor = fadeIn.color;
			fadeColor.a = alpha;
			fadeIn.color = fadeColor;
			yield return null;
			volume += 0.025f;
		}
		// The loop only assigns values below 0.5, about 0.475 last, so the end value is set here.
		var endAlpha = 0.5f;
		var endColor = fadeIn.color;
		endColor.a = endAlpha;
		fadeIn.color = endColor;
	}
	
	public virtual void Main()
	{
	}
	
}
