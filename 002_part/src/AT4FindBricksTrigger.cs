/*
 * Turns trigger contacts with wall bricks into an explosion effect and bricks that fly apart.
 * OnTriggerEnter starts TriggerExplosion once, guarded by explosionAlreadyTriggered, then waits
 * timedExplosionDelay before giving the brick a Rigidbody and a random push. TriggerExplosion
 * picks its effect from the grenadeNormal, grenadeM203Smoke, grenadeM203Normal, boltNormal and
 * boltExplosive flags, and every flag that is set runs in that order. CreateFlash calls CreateMark
 * and reads explosionPosition and explosionHeight, so the calling path writes both fields before
 * starting CreateFlash.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class AT4FindBricksTrigger : MonoBehaviour {
	public float timedExplosionDelay;
	public GameObject grenade;
	public GameObject grenadeTip;
	public GameObject grenadeSmoke;
	public GameObject explosionMarkPrefab;
	public Transform explosionMarkInitialPosition;
	/// <summary>
	/// Cycles through 0 to 5 in CreateMark, so starting at 1 the first mark uses 2.
	/// </summary>
	public float grenadeRef = 1;
	public AudioClip explosionSound;
	public AudioClip smokeGrenadeSound;
	public AudioClip activationSound;
	public float explosionHeight;
	public Vector3 explosionPosition;
	public ParticleEmitter rubble;
	public GameObject flash;
	/// <summary>
	/// Latches after the first brick or back-wall contact so later contacts do not restart
	/// TriggerExplosion; nothing in this class clears it.
	/// </summary>
	public bool explosionAlreadyTriggered;
	/// <summary>
	/// When true, bricks get no Rigidbody and no push, but the explosion still fires.
	/// </summary>
	public bool disablePhysics;
	public bool grenadeNormal;
	public bool grenadeM203Smoke;
	public bool grenadeM203Normal;
	public bool boltNormal;
	public bool boltExplosive;
	public AudioClip bricksFall1;
	public AudioClip bricksFall2;
	
	/// <summary>
	/// Runs as a coroutine so a brick can wait out the explosion delay before being pushed; only
	/// children of "RigiBricks" or "RigiBricks3" take part, and a collider with no parent is
	/// skipped here.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter( Collider other  )  {
		GameObject brick = other.gameObject;
		if(brick.transform.parent != null && (((brick.transform.parent)).name == "RigiBricks" || ((brick.transform.parent)).name == "RigiBricks3"))
		{
			// With boltNormal set, the else branch starts TriggerExplosion on every brick contact
			// without checking or setting the latch, and no brick is pushed.
			if(!boltNormal)
				{
				if (explosionAlreadyTriggered == false)
				{
					explosionAlreadyTriggered  = true;
					StartCoroutine(TriggerExplosion());
				}
				// Each contact runs its own coroutine, so every brick waits out the delay on its
				// own.
				yield return new WaitForSeconds(timedExplosionDelay);
				if (!disablePhysics)
				{ // no physics to avoid disappeared bricks caused by other explosives
					Rigidbody thisRigidbody = null;
					thisRigidbody = (Rigidbody)brick.GetComponent(typeof(Rigidbody));
					// An existing Rigidbody is reused, and one is added only when the brick has
					// none.
					if (!thisRigidbody)
						thisRigidbody = (brick.AddComponent(typeof(Rigidbody)) as Rigidbody);
							
					// The X range leans positive and is scaled by 80 below, so a roll of 3 pushes
					// 240 along X, while Y and Z are scaled by 10 and stay within plus or minus 5.
					float randomForceX = UnityEngine.Random.Range(-2f, 5.4f);
					float randomForceY = UnityEngine.Random.Range(-0.5f, 0.5f);
					float randomForceZ = UnityEngine.Random.Range(-0.5f, 0.5f);
					float randomRotationX = UnityEngine.Random.Range(-40f, 40f);
					float randomRotationY = UnityEngine.Random.Range(-25f, 25f);
					
					// The body is made non-kinematic so that the force and torque below move it.
					thisRigidbody.isKinematic = false;
					thisRigidbody.detectCollisions = true;
					thisRigidbody.AddForce(80 * randomForceX, 10* randomForceY, 10 * randomForceZ);
					// The Y roll is used for both the Y and the Z torque.
					thisRigidbody.AddRelativeTorque(randomRotationX, randomRotationY, randomRotationY);
				}
			}
			else
				StartCoroutine(TriggerExplosion());
		}
		// This check is separate from the parent-name check above, so it runs for any collider
		// with this name.
		if (brick.name == "BackWallCollider")
		{
			// This sets the same flag as the brick path, so the explosion starts only once.
			if (explosionAlreadyTriggered == false)
			{
				explosionAlreadyTriggered = true;
				StartCoroutine(TriggerExplosion());
			}
		}
	}
		
	// this triggers the magic sound and its randomness
	
	public virtual IEnumerator BrickSounds()
	{
		float randomBrickTime = UnityEngine.Random.Range(0.2f, 0.5f); // the time in which randomized falling sounds play
		audio.PlayOneShot(bricksFall2);
		// At normal time scale, five more sounds follow with gaps of 0.05 to 0.2 s; at any other
		// scale the five gaps widen to 0.1 to 0.4 s.
		if (Time.timeScale == 1)
		{
			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);
			randomBrickTime = UnityEngine.Random.Range(0.05f, 0.2f);
			yield return new WaitForSeconds(randomBrickTime);			
			audio.PlayOneShot(bricksFall2);
			randomBrickTime = UnityEngine.Random.Range(0.05f, 0.2f);
			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);
			randomBrickTime = UnityEngine.Random.Range(0.05f, 0.2f);
			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);
			randomBrickTime = UnityEngine.Random.Range(0.05f, 0.2f);
			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);
		}
		else
		{
			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);
			randomBrickTime = UnityEngine.Random.Range(0.1f, 0.4f);
			yield return new WaitForSeconds(randomBrickTime);			
			audio.PlayOneShot(bricksFall1);
			randomBrickTime = UnityEngine.Random.Range(0.1f, 0.4f);
			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);
			randomBrickTime = UnityEngine.Random.Range(0.1f, 0.4f);
			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall2);
			randomBrickTime = UnityEngine.Random.Range(0.1f, 0.4f);
			yield return new WaitForSeconds(randomBrickTime);
			audio.PlayOneShot(bricksFall1);		
		}
	}
	// this is the main event
	public virtual IEnumerator TriggerExplosion()
	{
		// The position is captured before CreateFlash starts, so the mark and the flash appear at
		// this grenade.
		if(grenadeNormal){
		explosionHeight = grenade.transform.position.y;
		explosionPosition = grenade.transform.position;
		StartCoroutine(CreateFlash());
		grenadeSmoke.transform.position = grenade.transform.position;
		grenadeSmoke.particleEmitter.Emit(10);
		StartCoroutine(BrickSounds());
		audio.PlayOneShot(explosionSound);
		// The grenade stays hidden for 3 s, and its renderer is switched back on just before
		// Destroy.
		grenade.renderer.enabled = false;
		// wait for the smoke to exit the scene
		yield return new WaitForSeconds(3);
		grenade.renderer.enabled = true;
		Destroy(grenade);
		}
		// There is no flash or mark here; the grenade's own emitter smokes while it drifts at x -1
		// with a random downward y between -2.2 and -0.1.
		if(grenadeM203Smoke){
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			Debug.Log(grenade);
			// This path needs the grenade to carry both a ParticleEmitter and a Rigidbody.
			var emitter = grenade.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
			emitter.emit = true;
			float randomUp = UnityEngine.Random.Range(-2.2f, -0.1f);
			Debug.Log(randomUp);
			grenade.rigidbody.velocity = new Vector3(-1, randomUp, 0);
			audio.PlayOneShot(smokeGrenadeSound);
			yield return new WaitForSeconds(1.5f);
			// localVelocity is a Vector3 property that returns a copy, so the copy is edited and
			// then assigned back.
			Vector3 emitterVelocity = emitter.localVelocity;
			emitterVelocity.y = 0.2f;
			emitter.localVelocity = emitterVelocity;
			emitter.maxSize = 0.3f;
			yield return new WaitForSeconds(1.5f);
			emitter.emit = false;
		}
		if(grenadeM203Normal){
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			StartCoroutine(CreateFlash());
			grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
			audio.PlayOneShot(explosionSound);
		}
		// Infinite drag halts the bolt at once, because Destroy removes the Rigidbody only at the
		// end of the frame; the bolt is then set to local Y 2.053.
		if(boltNormal){
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			grenade.rigidbody.drag = Mathf.Infinity;
			Destroy(grenade.GetComponent(typeof(Rigidbody)) as Rigidbody);
			Vector3 boltPosition = grenade.transform.localPosition;
			boltPosition.y = 2.053f;
			grenade.transform.localPosition = boltPosition;
		}
		// This pins the bolt the same way, but its position is recorded only in TimedExplosion
		// after the 0.5 s wait.
		if(boltExplosive){
			grenade.rigidbody.drag = Mathf.Infinity;
			Destroy(grenade.GetComponent(typeof(Rigidbody)) as Rigidbody);
			Vector3 boltPosition = grenade.transform.localPosition;
			boltPosition.y = 2.053f;
			grenade.transform.localPosition = boltPosition;
			StartCoroutine(TimedExplosion(grenade));
		}
	}
	// timed explosion is used to show the effect
	
	public virtual IEnumerator TimedExplosion(GameObject grenade)
	{
		Debug.Log("Timed ExplosionTriggered");
		audio.PlayOneShot(activationSound);
		yield return new WaitForSeconds(0.5f);
		// The position is read after the wait, so the explosion happens where the bolt is at that
		// moment.
		explosionHeight = grenade.transform.position.y;
		explosionPosition = grenade.transform.position;
		StartCoroutine(CreateFlash());
		grenadeSmoke.transform.position = grenade.transform.position;
		grenadeSmoke.particleEmitter.Emit(10);
		audio.PlayOneShot(explosionSound);
		grenade.renderer.enabled = false;
		if(boltExplosive)
		grenadeTip.renderer.enabled = false;
		yield return new WaitForSeconds(1.5f);
		Destroy(grenade);
	}
	
	public virtual void CreateMark()
	{
		GameObject clone = null;
		float newScale = UnityEngine.Random.Range(0.08f, 0.12f); // between 8 and 12
		// do some offsetting for different explosion marks depending on grenade count
		grenadeRef += 1;
		grenadeRef %= 6;
		// The mark sits at explosionHeight and moves 0.01 per step in X, so grenadeRef 3 places it
		// 0.03 below the initial X; the steps run from 0 to 0.05.
		clone = UnityEngine.Object.Instantiate(explosionMarkPrefab, new Vector3(explosionMarkInitialPosition.position.x - 0.01f * grenadeRef , explosionHeight , explosionMarkInitialPosition.position.z), explosionMarkInitialPosition.rotation) as GameObject;
		// create scaled spots and rotations as seed values
		clone.transform.localScale = new Vector3(newScale, newScale, newScale);
		float randomRotation = UnityEngine.Random.Range(0f, 360f);
		// The Euler angles are a Vector3 copy, so only Z is changed and the whole value is written
		// back.
		Vector3 tempRotation = clone.transform.localEulerAngles;
		tempRotation.z = randomRotation;
		clone.transform.localEulerAngles = tempRotation;
		// Parenting after Instantiate keeps the mark's world pose under the initial-position
		// transform.
		clone.transform.parent = explosionMarkInitialPosition;
	}
	public virtual IEnumerator CreateFlash()
	{
		CreateMark();
		Debug.Log("explosion at " + explosionPosition);
	// change the position to the seed
	rubble.transform.position = explosionPosition;
	// for some reason emitter does not need any additional transform? odd...
	flash.transform.position = explosionPosition;
	// rubble small at first
	
	rubble.Emit(30);
	// flash is normalized
	flash.transform.localScale = new Vector3(0.5f,1,0.5f);
	// explosion triggered
	flash.renderer.enabled = true;
	// Each yield of null waits one frame, so the flash shows small, then large, then medium, and
	// is hidden on the fourth frame.
	yield return null;
	// scale flash up
	flash.transform.localScale = new Vector3(3, 6, 6);
	yield return null;
	flash.transform.localScale = new Vector3(1, 2, 1);
	yield return null;
	flash.renderer.enabled = false;
	}
	
	public virtual void Main(){}
}
