/*
 * Drives the wall-breach effect when a projectile's trigger touches bricks or the back wall.
 * OnTriggerEnter runs as a coroutine for each contact. The first qualifying contact sets
 * explosionAlreadyTriggered and starts TriggerExplosion, while each brick gets its own rigidbody
 * push after a delay. TriggerExplosion picks its effects from the projectile-type flags. Those
 * that explode store explosionPosition and explosionHeight before calling CreateFlash, which reads
 * them through CreateMark. Bolts are frozen in place, and the explosive bolt detonates later
 * through TimedExplosion.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M79FindBricksTrigger : MonoBehaviour {
	
	/// <summary>
	/// Seconds each brick waits after contact before the smoke starts and its push is applied.
	/// </summary>
	public float timedExplosionDelay = 0.0f;
	public GameObject grenade;
	public GameObject grenadeTip;
	public GameObject grenadeSmoke;
	public GameObject explosionMarkPrefab;
	public Transform explosionMarkInitialPosition;
	/// <summary>
	/// CreateMark cycles this through 0 to 5 and uses it to shift each new mark along x, so
	/// successive marks do not land on the same spot.
	/// </summary>
	public float grenadeRef = 1.0f;
	public AudioClip explosionSound;
	public AudioClip smokeGrenadeSound;
	public AudioClip activationSound;
	public float explosionHeight = 0.0f;
	
	public Vector3 explosionPosition = new Vector3(0.0f, 0.0f, 0.0f);
	
	public ParticleEmitter rubble;
	public GameObject flash;
	/// <summary>
	/// The first brick or back-wall contact sets this so TriggerExplosion starts only once; nothing
	/// in this class clears it.
	/// </summary>
	public bool explosionAlreadyTriggered = false;
	
	public bool disablePhysics = false;
	
	/// <summary>
	/// TriggerExplosion reads these projectile-type flags independently, and each flag that is true
	/// runs its own block.
	/// </summary>
	public bool grenadeNormal = false;
	public bool grenadeM203Smoke = false;
	public bool grenadeM203Normal = false;
	public bool boltNormal = false;
	public bool boltExplosive = false;
	
 	public AudioClip bricksFall1;
	public AudioClip bricksFall2;
	
	public ParticleEmitter wallExplosionSmoke;
	
 	public IEnumerator OnTriggerEnter(Collider  other) {
		 GameObject brick = other.gameObject;
		 
		// We only want to destroy Bricks
		if (brick.transform.parent != null && (brick.transform.parent.name == "RigiBricks" || brick.transform.parent.name == "RigiBricks3")) {
			
			// Normal bolts skip the once-only guard and the brick physics, so every brick they
			// touch starts TriggerExplosion again.
			if (!boltNormal) {
			
				// We don't want to trigger twice the Object FX, so we check if it was triggered before
				if (!explosionAlreadyTriggered) {
					explosionAlreadyTriggered = true;
		  			StartCoroutine(TriggerExplosion());
				}
				
				// This wait runs for every brick, not only the first, so each brick gets its own
				// delayed push.
				yield return new WaitForSeconds(timedExplosionDelay);
				wallExplosionSmoke.emit = true;
				
				if (!disablePhysics) {
					
					Rigidbody thisRigidbody = null; 
					thisRigidbody = brick.GetComponent(typeof(Rigidbody)) as Rigidbody;
					if (!thisRigidbody) { thisRigidbody = brick.AddComponent(typeof(Rigidbody)) as Rigidbody; }
			    	
					// Worked range: the x force spans 80 times -2 to 5.4, which is -160 to 432, so
					// it leans along +x; the y and z forces stay within plus or minus 5.
					float randomForceX	  = Random.Range(-2.0f, 5.4f);
					float randomForceY	  = Random.Range(-0.5f, 0.5f);
					float randomForceZ	  = Random.Range(-0.5f, 0.5f);
					
					float randomRotationX = Random.Range(-40.0f, 40.0f);
					float randomRotationY = Random.Range(-25.0f, 25.0f);
					
					thisRigidbody.isKinematic = false;
					thisRigidbody.detectCollisions = true;
					thisRigidbody.AddForce(80 * randomForceX, 10 * randomForceY, 10 * randomForceZ);
					// The same random value feeds both the y and z torque components.
					thisRigidbody.AddRelativeTorque(randomRotationX, randomRotationY, randomRotationY);
					
					yield return new WaitForSeconds(0.2f);
		  			// The smoke is switched off again only on this physics path.
		  			wallExplosionSmoke.emit = false;
				}
			} else {
				StartCoroutine(TriggerExplosion());
			}
		} 
		
		// If falls into wall explosion area, just improve the explosion FX
		if ( brick.name == "BackWallCollider") {
			// This path sets the same flag as the brick path, so the effects start only once.
			if (! explosionAlreadyTriggered){
				explosionAlreadyTriggered = true;
				StartCoroutine(TriggerExplosion());
			}
		}
		
 		
 	}
 	
 	/// <summary>
 	/// Plays six brick-fall clips at random intervals. WaitForSeconds uses scaled time, so in slow
 	/// motion the gaps stretch further in real time.
 	/// </summary>
 	public IEnumerator BrickSounds() {
 	
 		// because in M79 everything is more faster
 		float randomBrickTime = Random.Range(0.2f, 0.5f);
		audio.PlayOneShot(bricksFall2);

		// At full speed the gaps are 0.05 to 0.2 s; any other time scale uses gaps of 0.1 to 0.4
		// s.
		if (Time.timeScale == 1) {
 			
			// Parte 1
 			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);

			randomBrickTime = Random.Range(0.05f, 0.2f);
 			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall2);

			randomBrickTime = Random.Range(0.05f, 0.2f);
 			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);

			randomBrickTime = Random.Range(0.05f, 0.2f);
 			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);

			randomBrickTime = Random.Range(0.05f, 0.2f);
 			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);
		} else {
			
			// Parte 1
 			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);

			randomBrickTime = Random.Range(0.1f, 0.4f);
 			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);

			randomBrickTime = Random.Range(0.1f, 0.4f);
 			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);

			randomBrickTime = Random.Range(0.1f, 0.4f);
 			yield return new WaitForSeconds(randomBrickTime);
 		 	audio.PlayOneShot(bricksFall2);

			randomBrickTime = Random.Range(0.1f, 0.4f);
 			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);
		}
 		
 	}
 	
	/// <summary>
	/// Several blocks can run if several flags are true. The position is stored before CreateFlash
	/// because CreateMark places the mark at explosionHeight.
	/// </summary>
	public IEnumerator TriggerExplosion() {
	    
	    if (grenadeNormal) {
     		explosionHeight = grenade.transform.position.y;
     		explosionPosition = grenade.transform.position;
     		
     		StartCoroutine(CreateFlash());

     		grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
     		
     		StartCoroutine(BrickSounds());
			audio.PlayOneShot(explosionSound);
     		grenade.renderer.enabled = false;
		    yield return new WaitForSeconds(2);
		    
     		grenade.renderer.enabled = true;
     		Destroy(grenade);
 		}
 		
	    if (grenadeM203Smoke) {
     		explosionHeight = grenade.transform.position.y;
     		explosionPosition = grenade.transform.position;
     		 		
    		Debug.Log(grenade);
	    	ParticleEmitter emitter = grenade.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
	    	emitter.emit = true;

     		// Sends the canister toward -x with a random downward speed between -2.2 and -0.1.
     		float randomUp = Random.Range(-2.2f, -0.1f);
     		Debug.Log(randomUp);
     		grenade.rigidbody.velocity = new Vector3 (-1, randomUp, 0);

			audio.PlayOneShot(smokeGrenadeSound);
		    yield return new WaitForSeconds(1.5f);
		    
	    	// After 1.5 s the smoke drifts slowly upward with smaller particles, and it stops
	    	// after another 1.5 s.
	    	Vector3 emitterVelocity = emitter.localVelocity;
	    	emitterVelocity.y = 0.2f;
	    	emitter.localVelocity = emitterVelocity;
	    	emitter.maxSize = 0.3f;
     	
		    yield return new WaitForSeconds(1.5f);
		    emitter.emit = false;
     	}
 		
 		// Unlike grenadeNormal, this block neither hides nor destroys the projectile and starts no
 		// brick sounds.
 		if (grenadeM203Normal) {
     		explosionHeight = grenade.transform.position.y;
     		explosionPosition = grenade.transform.position;
     		     		
     		StartCoroutine(CreateFlash());

     		grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
     		
			audio.PlayOneShot(explosionSound);
 		}
 		
 		if (boltNormal) {
     		explosionHeight = grenade.transform.position.y;
     		explosionPosition = grenade.transform.position;
     		
     		// Infinite drag stops the body for the rest of this frame, because Destroy removes the
     		// Rigidbody only at the end of the frame.
     		grenade.rigidbody.drag = Mathf.Infinity;
     		Destroy(grenade.GetComponent(typeof(Rigidbody)) as Rigidbody);
     		
     		// Snaps the stopped bolt to a fixed local height of 2.053.
     		float origHeight = 2.053f;
 			Vector3 projectileCachedPosition = grenade.transform.localPosition;
 			projectileCachedPosition.y = origHeight;
 			grenade.transform.localPosition = projectileCachedPosition;
 		}
 		
 		if (boltExplosive) {

     		// The explosive bolt is frozen like the normal bolt, but its position is stored only
     		// when TimedExplosion fires.
     		grenade.rigidbody.drag = Mathf.Infinity;
     		Destroy(grenade.GetComponent(typeof(Rigidbody)) as Rigidbody);
     		
     		float origHeight = 2.053f;
 			Vector3 projectileCachedPosition = grenade.transform.localPosition;
 			projectileCachedPosition.y = origHeight;
 			grenade.transform.localPosition = projectileCachedPosition;
     		StartCoroutine(TimedExplosion(grenade));
 		}
 		
 		
	}
 	
 	/// <summary>
 	/// Gives a half-second fuse after the activation sound, then reuses the grenade explosion
 	/// effects. The position is read after the wait, so it reflects where the frozen bolt rests.
 	/// </summary>
 	public IEnumerator TimedExplosion(GameObject grenade) {
 		Debug.Log("Timed ExplosionTriggered");
 		audio.PlayOneShot(activationSound);
 		
 		yield return new WaitForSeconds(0.5f);
     	explosionHeight = grenade.transform.position.y;
     	explosionPosition = grenade.transform.position;
     		
     	StartCoroutine(CreateFlash());

     	grenadeSmoke.transform.position = grenade.transform.position;
		grenadeSmoke.particleEmitter.Emit(10);
     		
		audio.PlayOneShot(explosionSound);
     	grenade.renderer.enabled = false;
     
     	if (boltExplosive) {
 			// The tip is a separate object, so it has to be hidden on its own.
 			grenadeTip.renderer.enabled = false;
 		}
 		
		yield return new WaitForSeconds(1.5f);
     	Destroy(grenade);
 	}
 	
 	/// <summary>
 	/// Places a scorch mark at the stored explosion height. Example: grenadeRef starts at 1 and
 	/// becomes 2, so the first mark sits 0.02 left of the anchor; later marks use 3, 4, 5, 0 and 1,
 	/// then the cycle repeats.
 	/// </summary>
 	public void CreateMark() {
		GameObject explosionMark = null;
	
		float randomScale = Random.Range(0.08f, 0.12f);
		grenadeRef += 1;
       	grenadeRef %= 6;
	
		explosionMark = Instantiate(explosionMarkPrefab, 
	                        new Vector3(explosionMarkInitialPosition.position.x - 0.01f*grenadeRef, 
	                        						 explosionHeight, 
	                        						 explosionMarkInitialPosition.position.z), 
	                        						 explosionMarkInitialPosition.rotation) as GameObject;
		// A uniform scale of 0.08 to 0.12 and a random spin about local z make each mark look
		// different.
		explosionMark.transform.localScale = new Vector3(randomScale, randomScale, randomScale);

		float angle = Random.Range(0.0f, 360.0f);
		Vector3 localScale = explosionMark.transform.localEulerAngles;
		localScale.z = angle;
		explosionMark.transform.localEulerAngles = localScale;


		// parentear
		explosionMark.transform.parent = explosionMarkInitialPosition;
 	}
 	
 	/// <summary>
 	/// Places the mark and moves the rubble and flash to explosionPosition. It then animates the
 	/// flash over three frames, thin, then large, then medium, and hides it on the fourth.
 	/// </summary>
 	public IEnumerator CreateFlash() {
		CreateMark();
 		
 		rubble.transform.position = explosionPosition;
		flash.transform.position = explosionPosition;
 		
 		rubble.Emit(30);
		flash.transform.localScale = new Vector3(0.5f, 1.0f, 0.5f);
		flash.renderer.enabled = true;
		
		yield return null;
		
		flash.transform.localScale = new Vector3(3.0f, 6.0f, 6.0f);
		
		yield return null;

		flash.transform.localScale = new Vector3(1f, 2f, 1f);
		
		yield return null;
		flash.renderer.enabled = false;
 	}
	
}
