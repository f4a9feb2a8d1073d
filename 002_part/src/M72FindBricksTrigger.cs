/*
 * Knocks bricks loose and plays a projectile's explosion effects when the projectile's trigger
 * touches a brick wall. OnTriggerEnter starts TriggerExplosion, then pushes each brick it touches
 * with random force and torque. TriggerExplosion picks its effects from the grenade and bolt
 * flags. The blast variants call CreateFlash, which places a scorch mark through CreateMark and
 * flashes the flash object, while the explosive bolt delays its blast through TimedExplosion. The
 * explosion routines write explosionHeight and explosionPosition before CreateFlash and CreateMark
 * read them.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class M72FindBricksTrigger : MonoBehaviour{
	/// <summary>
	/// Seconds each touched brick waits before the smoke starts and the brick is pushed.
	/// </summary>
	public float timedExplosionDelay = 0f;
	public GameObject grenade;
	public GameObject grenadeTip;
	public GameObject grenadeSmoke;
	public GameObject explosionMarkPrefab;
	public Transform explosionMarkInitialPosition;
	/// <summary>
	/// Counter that CreateMark keeps in the range 0 to 5 to shift successive marks sideways.
	/// </summary>
	public float grenadeRef = 1f;
	public AudioClip explosionSound;
	public AudioClip smokeGrenadeSound;
	public AudioClip activationSound;
	public float explosionHeight = 0f;
	public Vector3 explosionPosition;
	public ParticleEmitter rubble;
	public GameObject flash;
	/// <summary>
	/// Shared by the brick path and the back-wall path, so together they start TriggerExplosion
	/// only once until something resets this field.
	/// </summary>
	public bool explosionAlreadyTriggered = false;
	public bool disablePhysics = false;
	/// <summary>
	/// TriggerExplosion tests each of these flags separately, so every flag that is set runs its
	/// own branch.
	/// </summary>
	public bool grenadeNormal = false;
	public bool grenadeM203Smoke = false;
	public bool grenadeM203Normal = false;
	public bool boltNormal = false;
	public bool boltExplosive = false;
	public AudioClip bricksFall1;
	public AudioClip bricksFall2;
	public ParticleEmitter wallExplosionSmoke;
	
	/// <summary>
	/// Unity runs an OnTriggerEnter that returns IEnumerator as a coroutine, so each brick contact
	/// waits and pushes its brick independently of the others.
	/// </summary>
	public virtual  System.Collections.IEnumerator OnTriggerEnter( Collider  other ) {
		GameObject brick = other.gameObject;
		// Only colliders whose parent is named "RigiBricks" or "RigiBricks3" count as bricks. A
		// collider with no parent is skipped here, so the BackWallCollider check below is reached.
		if(brick.transform.parent != null && ((brick.transform.parent.name == "RigiBricks") || (brick.transform.parent.name == "RigiBricks3")))
		{
			// A plain bolt skips the smoke and physics and starts TriggerExplosion on every brick
			// contact, without checking the flag.
			if(!( boltNormal ))
			{
				if(!( explosionAlreadyTriggered ))
				{
					explosionAlreadyTriggered = true;
					// Only the first brick starts the explosion, but every later brick still runs
					// the push below.
					StartCoroutine_Auto(TriggerExplosion());
				}
				// The delay lets the blast show before the bricks start to move.
				yield return new WaitForSeconds(timedExplosionDelay);
				wallExplosionSmoke.emit = true;
				if(!( disablePhysics ))
				{
					Rigidbody thisRigidbody = (Rigidbody)brick.GetComponent(typeof(Rigidbody));
					// A Rigidbody is added when the brick has none, so the force below has
					// something to act on.
					if(!( thisRigidbody ))
					{
						thisRigidbody = (Rigidbody)brick.AddComponent(typeof(Rigidbody));
					}
					// The X range is biased to positive values. With the multiplier of 80 below it
					// gives a world-space force from -160 to 432, while Y and Z get only -5 to 5.
					float randomForceX = UnityEngine.Random.Range(-2, 5.4f);
					float randomForceY = UnityEngine.Random.Range(-0.5f, 0.5f);
					float randomForceZ = UnityEngine.Random.Range(-0.5f, 0.5f);
					float randomRotationX = UnityEngine.Random.Range(-40f, 40f);
					float randomRotationY = UnityEngine.Random.Range(-25f, 25f);
					thisRigidbody.isKinematic = false;
					thisRigidbody.detectCollisions = true;
					thisRigidbody.AddForce(80*randomForceX, 10*randomForceY, 10*randomForceZ);
					// The same random Y value drives both the y and z torque axes.
					thisRigidbody.AddRelativeTorque(randomRotationX, randomRotationY, randomRotationY);
					yield return new WaitForSeconds(0.2f);
					wallExplosionSmoke.emit = false;
				}
			}
			else
			{
				StartCoroutine_Auto(TriggerExplosion());
			}
		}
		// This checks the collider's own name, not its parent's, and it shares the one-shot flag
		// with the brick path.
		if((brick.name == "BackWallCollider") && !( explosionAlreadyTriggered ))
		{
			explosionAlreadyTriggered = true;
			StartCoroutine_Auto(TriggerExplosion());
		}
	}
	
	/// <summary>
	/// Plays one clip at once, then five more after random gaps. At normal time scale the later
	/// gaps are 0.05 to 0.2 seconds, otherwise 0.1 to 0.4, and the clip order differs between the
	/// two branches.
	/// </summary>
	public virtual  System.Collections.IEnumerator BrickSounds() {
		float randomBrickTime = UnityEngine.Random.Range(0.2f, 0.5f);
		audio.PlayOneShot(bricksFall2);
		if(UnityEngine.Time.timeScale == 1)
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
	
	public virtual  System.Collections.IEnumerator TriggerExplosion() {
		if(grenadeNormal)
		{
			// Position is recorded before CreateFlash, which reads it for the mark, rubble and
			// flash.
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			StartCoroutine_Auto(CreateFlash());
			grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
			StartCoroutine_Auto(BrickSounds());
			audio.PlayOneShot(explosionSound);
			grenade.renderer.enabled = false;
			// The grenade stays in the scene hidden for 2 seconds before it is destroyed.
			yield return new WaitForSeconds(2);
			grenade.renderer.enabled = true;
			UnityEngine.Object.Destroy(grenade);
		}
		// The smoke grenade uses the grenade's own emitter and calls no CreateFlash, so it leaves
		// no mark. After 1.5 seconds the smoke drifts up with smaller particles, and it stops 1.5
		// seconds later.
		if(grenadeM203Smoke)
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			UnityEngine.Debug.Log(grenade);
			var emitter = grenade.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
			emitter.emit = true;
			// The range is always negative, so the grenade is always sent downward while it moves
			// at -1 on x.
			float randomUp = UnityEngine.Random.Range(-2.2f, -0.1f);
			UnityEngine.Debug.Log(randomUp);
			grenade.rigidbody.velocity = new Vector3(-1, randomUp, 0);
			audio.PlayOneShot(smokeGrenadeSound);
			yield return new WaitForSeconds(1.5f);
			Vector3 emitterVelocity = emitter.localVelocity;
			emitterVelocity.y = 0.2f;
			emitter.localVelocity = emitterVelocity;
			emitter.maxSize = 0.3f;
			yield return new WaitForSeconds(1.5f);
			emitter.emit = false;
		}
		// Same blast as the normal grenade, but with no brick sounds, and the grenade is neither
		// hidden nor destroyed.
		if(grenadeM203Normal)
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			StartCoroutine_Auto(CreateFlash());
			grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
			audio.PlayOneShot(explosionSound);
		}
		if(boltNormal)
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			// Infinite drag stops the bolt and the Rigidbody is then removed, so it stays where it
			// hit, with its local height set to 2.053.
			grenade.rigidbody.drag = UnityEngine.Mathf.Infinity;
			UnityEngine.Object.Destroy((Rigidbody)grenade.GetComponent(typeof(Rigidbody)));
			Vector3 boltPosition = grenade.transform.localPosition;
			boltPosition.y = 2.053f;
			grenade.transform.localPosition = boltPosition;
		}
		if(boltExplosive)
		{
			grenade.rigidbody.drag = UnityEngine.Mathf.Infinity;
			UnityEngine.Object.Destroy((Rigidbody)grenade.GetComponent(typeof(Rigidbody)));
			Vector3 boltPosition = grenade.transform.localPosition;
			boltPosition.y = 2.053f;
			grenade.transform.localPosition = boltPosition;
			// The explosive bolt's blast is handed to TimedExplosion, which plays a warning first.
			StartCoroutine_Auto(TimedExplosion(grenade));
		}
	}
	
	/// <summary>
	/// Plays the activation sound, waits 0.5 seconds, then runs the normal grenade blast. It hides
	/// the tip only for the explosive bolt and destroys the object after 1.5 seconds.
	/// </summary>
	public virtual  System.Collections.IEnumerator TimedExplosion( GameObject grenade ) {
		audio.PlayOneShot(activationSound);
		yield return new WaitForSeconds(0.5f);
		explosionHeight = grenade.transform.position.y;
		explosionPosition = grenade.transform.position;
		StartCoroutine_Auto(CreateFlash());
		grenadeSmoke.transform.position = grenade.transform.position;
		grenadeSmoke.particleEmitter.Emit(10);
		audio.PlayOneShot(explosionSound);
		grenade.renderer.enabled = false;
		if(boltExplosive)
		{
			grenadeTip.renderer.enabled = false;
		}
		yield return new WaitForSeconds(1.5f);
		UnityEngine.Object.Destroy(grenade);
	}
	
	public virtual void  CreateMark() {
		GameObject mark =  null;
		float randomMarkSize = UnityEngine.Random.Range(0.08f, 0.12f);
		// Starting from 1, the first call gives 2, so the x offset is -0.02. The next calls give
		// 3, 4, 5, 0, 1, 2 and so on.
		grenadeRef += 1;
		grenadeRef %= 6;
		// X is shifted by the counter, Y is the recorded explosion height, and Z and the rotation
		// come from the initial marker.
		mark = (GameObject)UnityEngine.Object.Instantiate(explosionMarkPrefab, new Vector3((explosionMarkInitialPosition.position.x - (0.01f * grenadeRef)), explosionHeight, explosionMarkInitialPosition.position.z), explosionMarkInitialPosition.rotation) as GameObject;
		// The mark gets a uniform random size from 0.08 to 0.12 and a random spin about z, so
		// repeated marks differ.
		mark.transform.localScale = new Vector3(randomMarkSize, randomMarkSize, randomMarkSize);
		Vector3 markRotation = mark.transform.localEulerAngles;
		markRotation.z = UnityEngine.Random.Range(0f, 360f);
		mark.transform.localEulerAngles = markRotation;
		mark.transform.parent = explosionMarkInitialPosition;
	}
	
	/// <summary>
	/// Each yield null waits one frame, so the flash is visible for three frames: narrow, then
	/// large, then medium, and then it is hidden.
	/// </summary>
	public virtual  System.Collections.IEnumerator CreateFlash() {
		CreateMark();
		rubble.transform.position = explosionPosition;
		flash.transform.position = explosionPosition;
		// A burst of 30 rubble particles is emitted at the explosion position.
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
	
	public virtual void  Main() {
	}
}
