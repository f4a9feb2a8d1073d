/*
 * Runs a scene where the player opens a matchbox, strikes a match by dragging it across a strip,
 * lights a bottle with it and flings it by releasing a drag; the bottle then explodes and a new
 * one slides back into place. Update reads the pointer each frame and hands presses and drags to
 * CheckColliders and SlideTouch. Those advance shared flags (matchBoxIsOpen, matchBoxIsStrikeable,
 * matchIsAlight, isAlight, isThrown, exploded), and each flag gates a later step. Timed steps run
 * as coroutines. FixedUpdate counts device shakes, and TutorialStep swaps the hint textures. Start
 * must run first, because it caches the positions that the reset code restores.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BombConstructor : MonoBehaviour
{
	public GameObject gunBody;
	public GameObject molotovParent;
	public GameObject fuse;
	public GameObject fuseFollow;
	public GameObject matchCollider;
	public GameObject matchBoxParent;
	public GameObject hiddenMatch;
	public GameObject stripCollider;
	public SphereCollider bottleCollider;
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
	public GameObject fuseParent;
	/// <summary>
	/// Start pairs this array index by index with particleArray, so particleArray needs at least as
	/// many entries.
	/// </summary>
	public GameObject[] fuseArray;
	public GameObject[] fusesToHide;
	/// <summary>
	/// StartFuseTextureOffset scrolls for fuseTime - 0.75 seconds and ends at offset (fuseTime -
	/// 0.75) / (2 * fuseTime); with 3.2 that is 2.45 s and about 0.38.
	/// </summary>
	public float fuseTime = 3.2f;
	public Material fuseMaterial;
	public ParticleEmitter[] particleArray;
	public Rigidbody bottleRigidBody;
	public GameObject flashScreen;
	public ParticleEmitter flameEmitter;
	public ParticleAnimator flameAnimator;
	public Camera mainCamera;
	public Transform cameraTransform;
	public GUITexture guiPanel;
	public bool firstTouch;
	Vector3 fingerPos;
	public bool isAlight;
	public bool matchIsAlight;
	public bool smashed;
	public bool isThrown;
	public bool clothIsBlack;
	public bool matchBoxAnimating;
	public bool matchBoxOnFloor = true;
	public bool matchBoxIsOpen;
	public bool matchBoxIsStrikeable;
	public bool matchBoxIsGone;
	public bool matchNeedsGuiding;
	/// <summary>
	/// Last x of the match while it was on the strip; a spark needs movement beyond
	/// matchSparkTolerance from here.
	/// </summary>
	public float matchStripPosition;
	public bool matchTouched;
	public Vector3 matchTouchOriginal;
	public Vector3 matchOffset;
	public Vector3 matchReturnPosition;
	public Vector3 matchReturnLocalPosition;
	public Vector3 matchResetPosition;
	public Transform matchTransform;
	public float matchSparkTolerance = .001f;
	public float matchHeat;
	/// <summary>
	/// The match lights once matchHeat exceeds this value, so with 7 the eighth qualifying stroke
	/// lights it.
	/// </summary>
	public float lightMatchAtHeat = 7;
	/// <summary>
	/// Step that a dropped lit match moves in x each frame; it grows by fallingIncrement every
	/// frame and ResetMatches restores it.
	/// </summary>
	public float fallingAcceleration = .0001f;
	public float fallingIncrement = .0001f;
	public float xMultiplier = 10;
	public float yMultiplier = 1;
	public float zMultiplier = 1;
	/// <summary>
	/// Holds the last nonzero velocity of the lit bottle, and scales the throw force on release.
	/// </summary>
	public Vector3 velocityCache = new Vector3(0,0,0);
	public Vector3 bottleParentReturnPosition;
	public Vector3 bottleParentReturnRotation;
	public Vector3 molotovVector;
	public bool exploded;
	int downX;
	int downY;
	int upX;
	int upY;
	int mouseX;
	int mouseY;
	float touch1;
	float touch2;
	float touch3;
	public AudioClip explode;
	public AudioClip matchLightSound;
	public AudioClip molotovLightSound;
	public AudioClip matchFlickSound;
	public AudioClip molotovThrowSound;
	public AudioClip fuseLoopSound;
	public AudioClip menuSound1;
	public AudioClip menuSound2;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public GUITexture TutorialHandle;
	public GUITexture TutorialArrow;
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public float arrowDestination;
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool slideOffsetCalc;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	/// <summary>
	/// Raised by FixedUpdate and cleared by NewGrenadeTimer.
	/// </summary>
	public int shake;
	public int handleFingerId = 999;
	public int pinFingerId = 444;
	public float animationFrameTime = .016f;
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
	public float speed=5;
	
	public virtual void Start()
	{
		
		// Gravity points along positive x, the direction in which Update drops a lit match and
		// NewGrenadeTimer slides the new bottle.
		Physics.gravity = new Vector3(1, 0, 0);
		Screen.orientation = ScreenOrientation.LandscapeLeft;		
		originalCameraPosition = mainCamera.transform.position;
		cameraTransform = mainCamera.transform;
		Debug.Log("Camera return Position is " + originalCameraPosition);
		slideCalc = slideReturnPosition;
		
		Debug.Log("slide Return Position i s" + slideReturnPosition);
		// These cached positions are what ResetMatches and NewGrenadeTimer put the match and
		// bottle back to.
		matchReturnLocalPosition = matchTransform.localPosition;
		matchReturnPosition = matchTransform.position;
		matchResetPosition = matchTransform.position;
		bottleParentReturnPosition = molotovParent.transform.position;
		bottleParentReturnRotation	= molotovParent.transform.localEulerAngles;
		Time.timeScale = 1;
		// Reparenting makes the flame follow the match and the fuse follow fuseFollow.
		matchFlameEmitter.transform.parent = useableMatch.transform;
		fuseParent.transform.parent = fuseFollow.transform;
		
		// If particleArray is shorter than fuseArray, this loop throws IndexOutOfRangeException.
		for(int i = 0; i < fuseArray.Length; i++)
			particleArray[i].transform.parent = fuseArray[i].transform;
	}

	
	
	public virtual void FixedUpdate()
	{
		// Low-pass filter with factor 0.1: a steady input of 1 starting from 0 gives 0.1, 0.19,
		// 0.271 and so on.
		myAccelerometer1 = (Input.acceleration.x * .1f) + (myAccelerometer1 * (1 - .1f));
		myAccelerometer2 = (Input.acceleration.y * .1f) + (myAccelerometer2 * (1 - .1f));
		myAccelerometer3 = (Input.acceleration.z * .1f) + (myAccelerometer3 * (1 - .1f));
		float difference1 = (Input.acceleration.x - myAccelerometer1);
		float difference2 = (Input.acceleration.y - myAccelerometer2);
		float difference3 = (Input.acceleration.z - myAccelerometer3);		
		// Magnitude of the fast part of the motion, that is, the raw reading minus its running
		// average.
		float length = Mathf.Sqrt(difference1*difference1 + difference2*difference2 + difference3*difference3);
		// A shake counts only when that magnitude is at least 2.2 and more than 0.25 s has passed
		// since the last counted shake.
		if(!(length < 2.2f) && !(Time.time <= lastTime + .25f)) 
		{
			shake += 1;
			lastTime = Time.time;
		}
	}

	
	
	public virtual void Update()
	{		
		float newX;
		Vector3 newPosition;				
		// Tilting the device pushes the flame particles: acceleration y drives force x, negated x
		// drives force y, scaled by 0.05.
		flameAnimator.force = new Vector3(Input.acceleration.y, -Input.acceleration.x, 0) * .05f;
		if(matchIsAlight)
		{
			if(!matchTouched)
			{
				// The fall speeds up each frame: from the reset value 0.0001, the first frame
				// moves 0.0002, the next 0.0003.
				fallingAcceleration = fallingAcceleration + fallingIncrement;
				newX = matchTransform.position.x + fallingAcceleration;
				newPosition = matchTransform.position;
				newPosition.x = newX;
				matchTransform.position = newPosition;
			}
			// A lit match that passes x 0.3 (dropped, or dragged there) is replaced by a fresh
			// one.
			if(matchTransform.position.x > .3f)
				ResetMatches();
		}

		if(isAlight && bottleRigidBody.velocity != Vector3.zero)
			velocityCache = bottleRigidBody.velocity;		
		// Presses are ignored until firstTouch is true.
		if(Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int) Input.mousePosition.x;
			downY = (int) Input.mousePosition.y;	
			fingerPos = Input.mousePosition;	
			CheckBackToGunSelection();
		}
		
		// The else below pairs with the inner if(firstTouch). So the first release while
		// firstTouch is false only sets it, and presses and drags begin to count after that.
		if(Input.GetMouseButtonUp(0))
		if(firstTouch)
		{
			upX = (int)Input.mousePosition.x;
			upY = (int)Input.mousePosition.y;			
			// The throw happens once per bottle and needs the bottle to be lit and moving. Force
			// is scaled per axis from the cached velocity with a fixed small z. The integer
			// Random.Range gives a torque of 0 to 9 on each axis.
			if(isAlight && !isThrown && bottleRigidBody.velocity != Vector3.zero)
			{
				isThrown = true;
				bottleRigidBody.useGravity = true;
				bottleRigidBody.AddForce(xMultiplier * velocityCache.x, yMultiplier * velocityCache.y, .01f * zMultiplier);
				bottleRigidBody.AddTorque(Random.Range(0, 10), Random.Range(0, 10), Random.Range(0, 10));
				Debug.Log("Thrown");
			}
			CheckColliders();
			// Clearing matchTouched makes the next drag in SlideTouch take a new grab point.
			matchTouched = false;
			userSliding = false;
		}
		else
			firstTouch = true;
		
		if(Input.GetMouseButton(0))
		{
			mouseX = (int) Input.mousePosition.x;
			mouseY = (int) Input.mousePosition.y;			
			if(firstTouch)
				SlideTouch();
		}
	}
		
	
		
	public virtual void ResetMatches()
	{
		// Returns the box to its floor state and clears matchHeat, so CheckColliders can start
		// GetMatches again and strikes count from zero.
		fallingAcceleration = .0001f;
		hiddenMatch.renderer.enabled = true;
		matchFlameEmitter.emit = false;
		matchBoxOnFloor = true;
		matchBoxIsStrikeable = false;
		matchBoxIsOpen = false;		
		matchIsAlight = false;
		matchHeat = 0;
		useableMatch.SetActiveRecursively(false);
		matchTransform.position = matchResetPosition;
		matchBox.animation.Play("Reset");
	}
	
	
	
	public virtual void CheckBackToGunSelection()
	{
		// HitTest takes the screen position stored at press time.
		if (guiPanel.HitTest(fingerPos))
		{
			// The target scene name is stored under LoadLevel before the Loading scene is loaded.
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	
	
	public virtual void CheckTutorial()
	{
		// Pixel test against the top-right area of the screen, where the origin is bottom-left.
		if(downX > 440 && downY > 280)
			ToggleTutorialObjects();
	}

	
	
	public virtual void ToggleTutorialObjects()
	{
		// Turning the tutorial on shows the stored step. Turning it off hides the text and arrow
		// and fades the handle.
		if(!isTutorialOn)
		{
			isTutorialOn = true;
			tutorialText.enabled = true;						
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			if(TutorialHandle.enabled)
				StartCoroutine(FadeOutGUITexture(TutorialHandle));
		}		
	}

	
	
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		// Eases the arrow's y toward arrowDestination about every 0.016 s, and stops once the step
		// changes or the tutorial is off.
		while (tutorialStep == 2 && isTutorialOn)
		{
			arrowTransform.position = new Vector3(arrowTransform.position.x, Mathf.Lerp(arrowTransform.position.y, arrowDestination, Time.deltaTime * 4), arrowTransform.position.z);
			yield return new WaitForSeconds(.016f);
		}
	}

	
	
	public virtual void CheckColliders()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();

		// Only colliders within 5 units of the camera are hit.
		if(Physics.Raycast(ray, out hit, 5))
		{
			Transform objectHit = hit.transform as Transform;
			// Requiring the box on the floor and not animating stops a second tap from restarting
			// GetMatches.
			if(hit.collider.name == "MatchBoxCollider" && !matchBoxAnimating && matchBoxOnFloor)
				StartCoroutine(GetMatches());
		}
	}

	
	
	public virtual IEnumerator GetMatches()
	{
		matchBoxAnimating = true;
		matchBoxOnFloor = false;
		matchBox.animation.Play("GetMatch");
		// After 0.9 s the box counts as open, and SlideTouch starts to accept the match. The
		// usable match appears 1.2 s after that.
		yield return new WaitForSeconds(.9f);
		matchBoxAnimating = false;
		matchBoxIsOpen = true;
		yield return new WaitForSeconds(1.2f);
		matchNeedsGuiding = true;
		useableMatch.SetActiveRecursively(true);
	}
	
	
	
	public virtual IEnumerator NewGrenadeTimer()
	{
		yield return new WaitForSeconds(4);
		gunBody.animation.Play("Reset");
		// The new bottle starts 1 unit short in x and accelerates by 0.0004 per tick until it
		// passes its return x.
		molotovParent.transform.position = bottleParentReturnPosition + new Vector3(-1, 0, 0);
		molotovParent.transform.localEulerAngles = bottleParentReturnRotation;
		molotovParent.SetActiveRecursively(true);
		yield return new WaitForSeconds(.4f);
		while(bottleTransform.position.x < bottleParentReturnPosition.x)
		{
			molotovVector += new Vector3(.0004f, 0, 0);
			bottleTransform.position += molotovVector;
			yield return new WaitForSeconds(.016f);
		}
		// The overshoot is halved, then backed off over 14 ticks, each step 0.75 of the one
		// before.
		molotovVector = molotovVector * .5f;
		for(float i = 1; i < 15; i += 1)
		{
			molotovVector = molotovVector * .75f;
			bottleTransform.position -= molotovVector;
			yield return new WaitForSeconds(.016f);
		}
		// Flags are cleared here, before the final approach, so the new bottle can be lit again.
		slideCalc = slideReturnPosition;
		exploded = false;
		isAlight = false;
		isThrown = false;
		shake = 0;
		while(bottleTransform.position.x < bottleParentReturnPosition.x)
		{
			molotovVector += new Vector3(.0002f, 0, 0);
			bottleTransform.position += molotovVector;
			yield return new WaitForSeconds(.016f);
		}
		yield return new WaitForSeconds(1);
		
		TutorialStep(1);
	}
		
	
	
	public virtual IEnumerator FlashOn()
	{
		// Flash alpha rises in 0.1 steps toward about 0.5 every 0.032 s, and guiPanel is kept
		// hidden during the flash.
		flashScreen.renderer.material.SetColor("_TintColor", new Color(.5f, .5f, .5f, 0));
		flashScreen.active = true;
		for(float i = 0; i < .6f; i += .1f)
		{
			flashScreen.renderer.material.SetColor("_TintColor", new Color(.5f, .5f, .5f, i));
			Color panelColor = guiPanel.color;
			panelColor.a = 0;
			guiPanel.color = panelColor;
			yield return new WaitForSeconds(.032f);
		}
	}
	
	
	
	public virtual IEnumerator FlashOff()
	{
		flashScreen.renderer.material.SetColor("_TintColor", new Color(.5f, .5f, .5f, .5f));
		// As the flash alpha falls from 0.5 in 0.025 steps, the panel alpha .5 - i rises, so the
		// panel fades back in.
		for(float i = .5f; i > 0; i -= .025f)
		{
			flashScreen.renderer.material.SetColor("_TintColor", new Color(.5f, .5f, .5f, i));
			Color panelColor = guiPanel.color;
			panelColor.a = Mathf.Abs(.5f - i);
			guiPanel.color = panelColor;
			yield return new WaitForSeconds(.032f);
		}
		flashScreen.active = false;  	  
	}
		
	
	
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();

		// A drag moves the match only when the ray hits MatchControl while the box is open or
		// strikeable.
		if(Physics.Raycast(ray, out hit, 5))
		if(matchBoxIsOpen || matchBoxIsStrikeable)
		if(hit.collider.name == "MatchControl")
		{
			// On first contact, an open box is switched to strikeable, and the grab point and
			// match position are recorded. After that the match follows the finger's x/y offset
			// from them.
			if(!matchTouched)
			{
				if(matchBoxIsOpen) 
					StrikeMatches();
				matchOffset = hit.point;
				matchTouched = true;
				matchReturnPosition = matchTransform.position;
			}
			float newX = matchReturnPosition.x + hit.point.x - matchOffset.x;
			float newY = matchReturnPosition.y + hit.point.y - matchOffset.y;
			matchTransform.position = new Vector3(newX, matchTransform.position.y, matchTransform.position.z);
			matchTransform.position = new Vector3(matchTransform.position.x, newY, matchTransform.position.z);
			// With x at or past -0.023 the expression is at most -1.82, so the clamp sets z to
			// -1.82.
			if(matchTransform.position.x >= -.023f && matchIsAlight)
			{
				float newZ = Mathf.Clamp((-1.82f - 3.8f * (matchTransform.position.x - -.023f)), -1.82f, -1.65f);
				matchTransform.position = new Vector3(matchTransform.position.x, matchTransform.position.y, newZ);
			}
			Vector3 position = matchTransform.position;
			if(!matchIsAlight)
			{
				// Rectangle of the strike strip, x from -0.0221 to 0.0067 and y from 0.409 to
				// 0.415.
				if(position.x > -.0221f && position.x < .0067f && position.y > .409f && position.y < .415f)
				{
					// Only movement along the strip since the last frame counts, so holding still
					// adds no heat. Each qualifying frame emits 6 sparks and adds 1 heat.
					if(Mathf.Abs(position.x - matchStripPosition) > matchSparkTolerance)
					{
						matchSparkEmitter.Emit(6);
						matchHeat += 1;
						audio.PlayOneShot(matchFlickSound);
						if(matchHeat > lightMatchAtHeat)
						{
							matchFlameEmitter.emit = true;
							matchIsAlight = true;
							audio.PlayOneShot(matchLightSound);
							StartCoroutine(LoseMatches());
						}
					}
					matchStripPosition = position.x;
				}
			}
			else if(!isAlight && position.x > -.088f && position.x < -.078f && position.y > .435f && position.y < .448f)
					StartCoroutine(LightMolotov());
		}
	}
	
	
	
	public virtual void Explode(Vector3 explosionPosition)
	{
		// Both LightMolotov and StartFuseTextureOffset can call this, and the exploded guard lets
		// only the first call act until NewGrenadeTimer clears it.
		if(!exploded)
		{
			Debug.Log("ActualExplosion Called");
			exploded = true;
			StopSparks();
			bottleRigidBody.useGravity = false;
			bottleRigidBody.velocity = Vector3.zero;
			bottleRigidBody.angularVelocity = Vector3.zero;
			molotovParent.SetActiveRecursively(false);
			// Radius 0 shrinks the collider that LightMolotov enlarged to 0.65.
			bottleCollider.radius = 0;
			audio.PlayOneShot(explode);		
			explosionParticleEmitter.transform.position = explosionPosition;
			explosionParticleEmitter.Emit(200);
			StartCoroutine(NewGrenadeTimer());
		}
	}
	
	
	
	public virtual IEnumerator LightMolotov()
	{
		isAlight = true;
		audio.PlayOneShot(molotovLightSound);
		CreateSparks();
		bottleCollider.radius = .65f;
		// The fuse loop starts 0.025 s after the ignition clip ends. The explosion follows 3 s
		// later unless it has already happened.
		yield return new WaitForSeconds(molotovLightSound.length + .025f);
		CueLoopSound();
		yield return new WaitForSeconds(3f);
		if(!exploded)
			Explode(gunBody.transform.position);
	}
	
	
	
	public virtual void CreateSparks()
	{
		gunBody.animation.Play("Burn");
		// These are the fuse-segment emitters that Start parented to fuseArray.
		foreach(ParticleEmitter emitter in particleArray)
			emitter.emit = true;
	}

	
	
	public virtual void StopSparks()
	{
		foreach(ParticleEmitter emitter in particleArray)
			emitter.emit = false;
	}
	
	
	
	public virtual IEnumerator StartHidingFuses()
	{
		// Needs at least three entries; they are hidden 0.2 s apart, and texture scrolling starts
		// after the first.
		fusesToHide[0].renderer.enabled = false;
		yield return new WaitForSeconds(.2f);
		StartCoroutine(StartFuseTextureOffset());
		fusesToHide[1].renderer.enabled = false;
		yield return new WaitForSeconds(.2f);
		fusesToHide[2].renderer.enabled = false;
	}
	
	
	
	public virtual IEnumerator StartFuseTextureOffset()
	{		
		// Each physics step advances i by fixedDeltaTime, and the loop quits early if the bottle
		// has already exploded.
		for(float i = 0; i < (fuseTime - .75f); i += Time.fixedDeltaTime)
		{
			fuseMaterial.SetTextureOffset("_MainTex", new Vector2(i / (fuseTime * 2), 0));
			if(exploded)
				yield break;
			yield return new WaitForFixedUpdate();
		}
		Debug.Log("FuseExplosion");
		if(!exploded)
			Explode(gunBody.transform.position);
	}
	
	
	
	public virtual void CueLoopSound()
	{
		// CueLoopSound and CheckLoopAgain replay the clip each time it ends, for as long as the
		// bottle is lit and not exploded.
		audio.PlayOneShot(fuseLoopSound);
		StartCoroutine(CheckLoopAgain((fuseLoopSound.length)));
	}
	
	
	
	public virtual IEnumerator CheckLoopAgain(float timeToWait)
	{
		yield return new WaitForSeconds(timeToWait);
		if(!exploded && isAlight)
			CueLoopSound();
	}
	
	
	
	public virtual IEnumerator LoseMatches()
	{
		// The box animation runs 1 s after the match lights.
		yield return new WaitForSeconds(1);
		matchBox.animation.Play("LoseMatch");
	}
	
	
	
	public virtual void StrikeMatches()
	{
		// Switching from open to strikeable makes SlideTouch call this once per box; the strip
		// collider is enabled as well.
		matchBoxIsStrikeable = true;
		matchBoxIsOpen = false;
		hiddenMatch.renderer.enabled = false;
		matchBox.animation.Play("StrikeMatch");
		stripCollider.active = true;
	}

	
	
	public virtual void TutorialStep(int newStep)
	{
		// The step is stored even with the tutorial off, so ToggleTutorialObjects can show it
		// later. Values outside 1 to 5 are only stored.
		tutorialStep = newStep;
		switch (tutorialStep)
		{
		case 1:
			if(!TutorialHandle.enabled && isTutorialOn)
				StartCoroutine(FadeInGUITexture(TutorialHandle));
			if(isTutorialOn)
				tutorialText.enabled = true;
			tutorialText.texture = tutorialStep1;
			TutorialArrow.enabled = false;
			break;
		case 2:			
			if(TutorialHandle.enabled && isTutorialOn)
				StartCoroutine(FadeOutGUITexture(TutorialHandle));
			tutorialText.texture = tutorialStep2;
			// Arrow restarts at y 0.5948, and AnimateArrow eases it toward 0.87.
			TutorialArrow.transform.position = new Vector3(TutorialArrow.transform.position.x, .5948f, TutorialArrow.transform.position.z);
			arrowDestination = .87f;
			if(isTutorialOn)
			{
				TutorialArrow.enabled = true;
				StartCoroutine(AnimateArrow());
			}
			break;
		case 3:
			tutorialText.texture = tutorialStep3;
			TutorialArrow.enabled = false;
			TutorialArrow.transform.position = new Vector3(TutorialArrow.transform.position.x, .5948f, TutorialArrow.transform.position.z);
			break;
		case 4:
			tutorialText.texture = tutorialStep4;
			if(isTutorialOn && !TutorialHandle.enabled)
					StartCoroutine(FadeInGUITexture(TutorialHandle));
			break;
		case 5:
			tutorialText.enabled = false;
			if(isTutorialOn && TutorialHandle.enabled)
				StartCoroutine(FadeOutGUITexture(TutorialHandle));
			break;
		}
	}
	
	
	
	public virtual IEnumerator FadeOutGUITexture(GUITexture fadeOut)
	{
		// Alpha drops from 0.5 by 0.025 per frame. After that the texture is disabled and its
		// alpha is reset to 0.5 for the next enable.
		for(float i = .5f; i > 0; i -= .025f)
		{
			Color fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
		}
		fadeOut.enabled = false;
		Color resetColor = fadeOut.color;
		resetColor.a = .5f;
		fadeOut.color = resetColor;
	}
	
	
	
	public virtual IEnumerator FadeInGUITexture(GUITexture fadeIn)
	{
		// Alpha is zeroed before enabling, so the texture does not appear at its old alpha for a
		// frame.
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		for(float i = 0; i < .5f; i += .025f)
		{
			Color fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
		}
			Color endColor = fadeIn.color;
			endColor.a = .5f;
			fadeIn.color = endColor;
	}
	
	/// <summary>
	/// Only writes log lines.
	/// </summary>
	public virtual void Main()
	{
		Debug.Log("Setting GameObjects");
		Debug.Log("Loading GUITextures");
		Debug.Log("Loading Audio");
		Debug.Log("Setting Flags");
		Debug.Log("Loading Scripts");
	}
	
}
