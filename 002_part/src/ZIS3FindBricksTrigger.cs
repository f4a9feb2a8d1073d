/*
 * Reacts to a projectile's trigger touching bricks or a far wall by playing one explosion sequence
 * and, for most projectile kinds, knocking the touched rigid bricks loose after a delay.
 * OnTriggerEnter starts TriggerExplosion at most once per instance, guarded by
 * explosionAlreadyTriggered, and TriggerExplosion runs the branch for whichever projectile-kind
 * flags are set. Explosive branches set explosionHeight and explosionPosition, then call
 * CreateFlash, which places a randomised scorch mark through CreateMark. The constructor object is
 * told the missile has finished as soon as an explosion starts.
 */
using System;
using UnityEngine;
using System.Collections;

public class ZIS3FindBricksTrigger : MonoBehaviour
{
    public float timedExplosionDelay;
    public GameObject grenade;
    public GameObject grenadeTip;
    public GameObject grenadeSmoke;
    public GameObject explosionMarkPrefab;
    public Transform explosionMarkInitialPosition;
    public float grenadeRef = 1;
    public AudioClip explosionSound;
    public AudioClip remoteExplosionSound;
    public AudioClip smokeGrenadeSound;
    public AudioClip activationSound;
    public AudioClip boltHitSound;
    public float explosionHeight;
    public Vector3 explosionPosition;
    public ParticleEmitter rubble;
    public GameObject flash;
    public bool explosionAlreadyTriggered;
    public bool disableExplosionSound;
    public GameObject constructorObject;
    public bool sendMessageToConstructor;
    
    public bool disablePhysics;
    public bool grenadeNormal;
    public bool grenadeM203Smoke;
    public bool grenadeM203Normal;
    public bool boltNormal;
    public bool boltExplosive;
    public bool aimedArtillery;
    public bool remoteExplosion;

	public float explosiveMultiplier = 1;

    public ZIS3Constructor zis3Constructor;
    
    public virtual IEnumerator OnTriggerEnter (Collider other)
    {
		bool bTrue = true;
        GameObject brick = other.gameObject;   
        // Unparented colliders give null and skip the brick handling; only the FarWall name check
        // below still applies.
        string brickParentName = brick.transform.parent != null ? brick.transform.parent.name : null;
        
        if(brickParentName != null)
        {
            if( brickParentName == "RigiBricks" || brickParentName == "RigiBricks3" )
            {
                //hit a rigid brick
                if(!boltNormal && !grenadeM203Smoke)
                {
                    //trigger the little explosion
                    if(!explosionAlreadyTriggered)
                    {
                        explosionAlreadyTriggered = true;
                        StartCoroutine(TriggerExplosion());
                        if(zis3Constructor != null && (zis3Constructor.cameraShakeActive == bTrue))
                        {
                            zis3Constructor.shakeNow = true;
                        }
                    
                    }
                    // Runs for every rigid brick touched, not only the first, so each brick is
                    // pushed after the same delay even though the explosion fires once.
                    yield return new WaitForSeconds(timedExplosionDelay);
                    if(!disablePhysics)
                    {  
                       
                        Rigidbody thisRigidbody = null;
                        thisRigidbody = (Rigidbody)brick.GetComponent(typeof(Rigidbody));
                        // Bricks without a Rigidbody get one added so the force below has
                        // something to act on; isKinematic is then cleared so physics moves it.
                        if(!thisRigidbody)
                        {
                            thisRigidbody = (Rigidbody)brick.AddComponent(typeof(Rigidbody));
                        }
                        
                        //generates random force
                        float randomForce = UnityEngine.Random.Range(-1.0f, 5.4f);
                        float randomRotationX = UnityEngine.Random.Range(-30.0f, 30.0f);
                        float randomRotationY = UnityEngine.Random.Range(-15.0f, 15.0f);
                        
                        thisRigidbody.isKinematic = false;
                        thisRigidbody.detectCollisions = true;
                        // Push is along world x only: randomForce in -1 to 5.4 gives, with a
                        // multiplier of 1, forces from -10 to 54, mostly positive. Torque reuses
                        // one random value for both y and z.
                        thisRigidbody.AddForce(10*randomForce*explosiveMultiplier,0,0);
                        thisRigidbody.AddRelativeTorque(randomRotationX, randomRotationY, randomRotationY);
                    }
                } else {
                    
                    // Normal bolts and M203 smoke rounds only trigger the explosion and never push
                    // bricks.
                    if(!explosionAlreadyTriggered)
                    {
                        explosionAlreadyTriggered = true;
                        StartCoroutine(TriggerExplosion());
                    }
                }
            }
        }
             
		// This check runs after the brick handling, including its wait; marking the hit as remote
		// makes the aimedArtillery branch play the remote sound with no flash or mark.
		if (brick.name == "FarWall")
		{		
			if(!explosionAlreadyTriggered)
			{
				explosionAlreadyTriggered = true;
				remoteExplosion = true;
				StartCoroutine(TriggerExplosion());
			}
		}
    }
    

    public virtual IEnumerator TriggerExplosion()
    {   
        // DontRequireReceiver lets the call pass silently when the constructor object has no
        // MissileFinished handler.
        constructorObject.SendMessage("MissileFinished", SendMessageOptions.DontRequireReceiver);
       
        // The kind flags are tested in order inside one coroutine, so the waits of any earlier
        // branch delay the later ones.
        if(grenadeNormal)
        {
            explosionHeight = grenade.transform.position.y;
            explosionPosition = grenade.transform.position;
            
            StartCoroutine(CreateFlash());
            grenadeSmoke.transform.position = grenade.transform.position;
            grenadeSmoke.particleEmitter.Emit(10);
            if(!disableExplosionSound)
            {
                 audio.PlayOneShot(explosionSound);
            }
            grenade.renderer.enabled=false;
            yield return new WaitForSeconds(1.7f);
            
            Destroy(grenade);
        }
       
        if(grenadeM203Smoke)
        {
            explosionHeight = grenade.transform.position.y;
            explosionPosition = grenade.transform.position; 
            
            ParticleEmitter emitter = grenade.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
            emitter.emit=true;       
            
            // The smoke round is sent along -x with a random downward y of 0.1 to 2.2, and its
            // collider is made solid with radius 1 so it collides physically instead of acting as
            // a trigger.
            float randomUp = UnityEngine.Random.Range(-2.2f, -0.1f);
            
            grenade.rigidbody.velocity=new Vector3(-1.0f,randomUp,0.0f);
            audio.PlayOneShot(smokeGrenadeSound);
            
            grenade.collider.isTrigger=false;
            
            CapsuleCollider capCollider =(CapsuleCollider)grenade.GetComponent(typeof(CapsuleCollider));
            capCollider.radius=1;
            yield return new WaitForSeconds(1.5f);           
            // After 1.5 s the smoke drifts upward and its particles shrink to 0.3; 1.5 s later
            // emission stops, and the grenade is destroyed 3.5 s after that, 6.5 s after the
            // start.
            Vector3 emitterVelocity = emitter.localVelocity;
            emitterVelocity.y=0.2f;
            emitter.localVelocity = emitterVelocity;
            emitter.maxSize=0.3f;
            yield return new WaitForSeconds(1.5f);           
            emitter.emit=false;
            yield return new WaitForSeconds(3.5f);       
            Destroy(grenade);  
        }
        
        if(grenadeM203Normal)
        {
            explosionHeight = grenade.transform.position.y;
            explosionPosition = grenade.transform.position;
            
            StartCoroutine(CreateFlash());
            grenadeSmoke.transform.position = grenade.transform.position;
            grenadeSmoke.particleEmitter.Emit(10);
            grenade.renderer.enabled=false;
            audio.PlayOneShot(explosionSound);
            yield return new WaitForSeconds(1.2f);
          
              
            Destroy(grenade);
        }
        
        if(boltNormal)
        {
            audio.PlayOneShot(boltHitSound);
            explosionHeight = grenade.transform.position.y;
            explosionPosition = grenade.transform.position;
             
             // Infinite drag halts the bolt before its Rigidbody is removed, then its local y is
             // pinned to 2.053 while local x and z are kept.
             grenade.rigidbody.drag=Mathf.Infinity;
             Destroy((Rigidbody)grenade.GetComponent(typeof(Rigidbody)));
             Vector3 boltPosition = grenade.transform.localPosition;
             boltPosition.y = 2.053f;
             grenade.transform.localPosition = boltPosition;
            
        }
        
        
        if(boltExplosive)
        {
             audio.PlayOneShot(boltHitSound);
             
             grenade.rigidbody.drag=Mathf.Infinity;
             Destroy((Rigidbody)grenade.GetComponent(typeof(Rigidbody)));
             Vector3 boltPosition = grenade.transform.localPosition;
             boltPosition.y = 2.053f;
             grenade.transform.localPosition = boltPosition;
             // Unlike the normal bolt, no position is recorded here; TimedExplosion records it
             // after its 0.5 s activation delay.
             StartCoroutine(TimedExplosion(grenade));
        }
        
        if(aimedArtillery)
        {
            // remoteExplosion is set only by the FarWall hit in OnTriggerEnter.
            if(!remoteExplosion)
            {
       		    explosionHeight = grenade.transform.position.y;
                explosionPosition = grenade.transform.position;
                
                StartCoroutine(CreateFlash());
                grenadeSmoke.transform.position = grenade.transform.position;
                grenadeSmoke.particleEmitter.Emit(10);
                if(!disableExplosionSound)
                {
                     audio.PlayOneShot(explosionSound);
                }
                grenade.renderer.enabled=false;
                yield return new WaitForSeconds(1.7f);
                
                Destroy(grenade);
        	}
        	 else 
        	 {
                if(!disableExplosionSound)
                {
                     audio.PlayOneShot(remoteExplosionSound);
                }
                grenade.renderer.enabled=false;
                yield return new WaitForSeconds(1.7f);
                
                Destroy(grenade);
                
        	}   
        }
    }
    
    /// <summary>
    /// Plays the activation sound, waits 0.5 s, then explodes at the grenade's current position;
    /// for explosive bolts the separate tip object is hidden too, and the grenade is destroyed 1.5
    /// s later.
    /// </summary>
    public virtual IEnumerator TimedExplosion(GameObject grenade)
    {
    	audio.PlayOneShot(activationSound);
    	yield return new WaitForSeconds(0.5f);
    	
    	explosionHeight = grenade.transform.position.y;
        explosionPosition = grenade.transform.position;
        
        StartCoroutine(CreateFlash());
        grenadeSmoke.transform.position = grenade.transform.position;
        grenadeSmoke.particleEmitter.Emit(10);
        audio.PlayOneShot(explosionSound);
        grenade.renderer.enabled=false;
        if(boltExplosive)
		{
			grenadeTip.renderer.enabled = false;
		}
        yield return new WaitForSeconds(1.5f);
       
        
        Destroy(grenade);
    }

    public virtual void CreateMark()
    { 
        GameObject mark;
        float randScale = UnityEngine.Random.Range(0.08f, 0.12f);
        
      	// grenadeRef cycles through 0 to 5: starting from its default 1 the marks use 2, 3, 4, 5,
      	// 0, 1, 2, so each mark is shifted 0 to 0.05 toward negative x from the anchor and six
      	// successive marks do not stack.
      	grenadeRef++;
      	grenadeRef = grenadeRef%6;
        // Height comes from explosionHeight, so callers must set it before this runs; scale is a
        // uniform 0.08 to 0.12, the z rotation is random, and the mark is parented to the anchor.
        mark = Instantiate(explosionMarkPrefab, new Vector3(explosionMarkInitialPosition.position.x - 0.01f*grenadeRef, explosionHeight, explosionMarkInitialPosition.position.z), explosionMarkInitialPosition.rotation) as GameObject;  
        mark.transform.localScale = new Vector3(randScale, randScale, randScale);
        float randomRot = UnityEngine.Random.Range(0f, 360f);
        Vector3 markAngles = mark.transform.localEulerAngles;
        markAngles.z = randomRot;
        mark.transform.localEulerAngles = markAngles;
        mark.transform.parent = explosionMarkInitialPosition;
    }  
    
    
    /// <summary>
    /// Runs over four frames: 30 rubble particles burst at the start, the flash appears at 0.5 by 1
    /// by 0.5, swells to 3 by 6 by 6 the next frame, shrinks to 1 by 2 by 1, and is hidden on the
    /// fourth.
    /// </summary>
    public virtual IEnumerator CreateFlash()
    {
        CreateMark();
        rubble.transform.position = explosionPosition;
        flash.transform.position = explosionPosition;
        
        rubble.Emit(30);
        flash.transform.localScale = new Vector3(0.5f, 1, 0.5f);     
        flash.renderer.enabled = true;
   
    	yield return null;
    	 
    	flash.transform.localScale = new Vector3(3, 6, 6);   	
    	yield return null;
    	
    	flash.transform.localScale = new Vector3(1, 2, 1);
    	yield return null;
   	 	flash.renderer.enabled = false;
    }
    
    /// <summary>
    /// Silences only the grenadeNormal and aimedArtillery branches; M203 normal rounds and
    /// TimedExplosion play explosionSound regardless.
    /// </summary>
    public virtual void DisableAudio()
    {
        disableExplosionSound = true;
    }
}
