/*
 * Acts as the trigger collider of one fired projectile. On touching a brick, the back wall or the
 * ground, it starts an explosion sequence chosen by the projectile-type flags, and for non-bolt
 * projectiles it throws each touched brick with a random push. TriggerExplosion, TimedExplosion
 * and CreateFlash share state: each branch writes explosionHeight and explosionPosition before
 * CreateFlash and CreateMark read them. explosionAlreadyTriggered guards the brick, wall and
 * ground paths so they start the explosion at most once per instance. hitWall tells the
 * grenadeNormal branch to skip the brick-falling sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MortarFindBricksTrigger : MonoBehaviour
{
	public float timedExplosionDelay = 0f;
	public GameObject grenade;
	public GameObject grenadeTip;
	public GameObject grenadeSmoke;
	public GameObject explosionMarkPrefab;
	public Transform explosionMarkInitialPosition;
	public float grenadeRef = 1f;
	public AudioClip explosionSound;
	public AudioClip smokeGrenadeSound;
	public AudioClip activationSound;
	public float explosionHeight;
	public Vector3 explosionPosition;
	public ParticleEmitter rubble;
	public ParticleEmitter mortarExplosion;
	public GameObject flash;
	public bool explosionAlreadyTriggered;
	public bool grenadeNormal;
	public bool grenadeM203Smoke;
	public bool grenadeM203Normal;
	public bool boltNormal;
	public bool boltExplosive;
	public bool hitWall;  
	public AudioClip bricksFall1;
	public AudioClip bricksFall2;

	/// <summary>
	/// Unity runs this IEnumerator as a coroutine, so each brick contact gets its own copy. The
	/// wait below delays that brick's push without blocking other contacts.
	/// </summary>
	public IEnumerator OnTriggerEnter(Collider other)
	{
		GameObject brick = other.gameObject;
		// Only children of RigiBricks or RigiBricks3 count as bricks; a collider with no parent
		// is skipped here.
		if (brick.transform.parent != null && (brick.transform.parent.name == "RigiBricks" || brick.transform.parent.name == "RigiBricks3"))
		{
			// With boltNormal set, bricks are never pushed, and every brick contact starts
			// TriggerExplosion without checking explosionAlreadyTriggered.
			if (!boltNormal)
			{
				if (!explosionAlreadyTriggered)
				{
					explosionAlreadyTriggered = true;
					StartCoroutine(TriggerExplosion());
				}
				// Every brick waits here, including those touched after the explosion has already
				// started, so all bricks are pushed timedExplosionDelay after their own contact.
				yield return new WaitForSeconds(timedExplosionDelay);
				Rigidbody thisRigidbody = null;
				// A brick without a Rigidbody gets one added so it can be thrown.
				thisRigidbody = (Rigidbody)brick.GetComponent(typeof(Rigidbody));
				if (!thisRigidbody)
				{
					thisRigidbody = (Rigidbody)brick.AddComponent(typeof(Rigidbody));
				}
				// The X range is biased toward positive values. After the 80× scale below, the X
				// force spans -160 to 432, so randomForceX = 3 gives 240. The Y and Z forces stay
				// within ±5.
				float randomForceX = Random.Range(-2f, 5.4f);
				float randomForceY = Random.Range(-0.5f, 0.5f);
				float randomForceZ = Random.Range(-0.5f, 0.5f);
				float randomRotationX = Random.Range(-40f, 40f);
				float randomRotationY = Random.Range(-25f, 25f);
				// A kinematic brick would ignore the force and torque, so physics is switched on
				// first.
				thisRigidbody.isKinematic = false;
				thisRigidbody.detectCollisions = true;
				thisRigidbody.AddForce(80 * randomForceX, 10 * randomForceY, 10 * randomForceZ);
				thisRigidbody.AddRelativeTorque(randomRotationX, randomRotationY, randomRotationY);
			}
			else
			{
				StartCoroutine(TriggerExplosion());
			}
		}
		// The wall and ground checks run whether or not the collider is a brick. They set hitWall
		// even when the explosion has already started.
		if (brick.name == "BackWallCollider")
		{
			hitWall = true;
			if (!explosionAlreadyTriggered)
			{
				explosionAlreadyTriggered = true;
				StartCoroutine(TriggerExplosion());
			}
		}
		if (brick.name == "GroundCollider")
		{
			hitWall = true;
			if (!explosionAlreadyTriggered)
			{
				explosionAlreadyTriggered = true;
				StartCoroutine(TriggerExplosion());
			}
		}
	}

	/// <summary>
	/// Plays bricksFall2 at once, then five more clips spaced by random waits. The first gap is
	/// always 0.2–0.5 s. At a timeScale of exactly 1 the later gaps are 0.05–0.2 s; at any other
	/// timeScale they are 0.1–0.4 s, and WaitForSeconds counts in scaled time.
	/// </summary>
	public IEnumerator BrickSounds()
	{
		float randomBrickTime = Random.Range(0.2f, 0.5f);
		audio.PlayOneShot(bricksFall2);
		if (Time.timeScale == 1)
		{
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
		}
		else
		{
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
	/// The flags are checked one after another in the same coroutine, so more than one branch can
	/// run. A later branch starts only after the waits of earlier ones, for example 2 s after a
	/// grenadeNormal explosion.
	/// </summary>
	public IEnumerator TriggerExplosion()
	{
		if (grenadeNormal)
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			mortarExplosion.Emit(65);
			StartCoroutine(CreateFlash());
			grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
			if (!hitWall)
			{
				StartCoroutine(BrickSounds());
			}
			audio.PlayOneShot(explosionSound);
			// The grenade stays hidden for 2 s while smoke and sound play. It is then destroyed,
			// and hitWall is cleared so a later explosion can play brick sounds again.
			grenade.renderer.enabled = false;
			yield return new WaitForSeconds(2f);
			grenade.renderer.enabled = true;
			Object.Destroy(grenade);
			hitWall = false;
		}
		if (grenadeM203Smoke)
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			Debug.Log(grenade);
			// Turns on the grenade's own particle emitter and drops it along -X with a random
			// downward speed. After 1.5 s the smoke rises slowly with smaller particles, and after
			// 1.5 s more emission stops.
			ParticleEmitter emitter = grenade.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
			emitter.emit = true;
			float randomUp = Random.Range(-2.2f, -0.1f);
			Debug.Log(randomUp);
			grenade.rigidbody.velocity = new Vector3(-1f, randomUp, 0f);
			audio.PlayOneShot(smokeGrenadeSound);
			yield return new WaitForSeconds(1.5f);
			Vector3 velocity = emitter.localVelocity;
			velocity.y = 0.2f;
			emitter.localVelocity = velocity;
			emitter.maxSize = 0.3f;
			yield return new WaitForSeconds(1.5f);
			emitter.emit = false;
		}
		if (grenadeM203Normal)
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			StartCoroutine(CreateFlash());
			grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
			audio.PlayOneShot(explosionSound);
		}
		if (boltNormal)
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			// Infinite drag and removing the Rigidbody stop the bolt where it hit. Its local Y is
			// then set to a fixed height. This branch records the position but creates no flash.
			grenade.rigidbody.drag = float.PositiveInfinity;
			Object.Destroy((Rigidbody)grenade.GetComponent(typeof(Rigidbody)));
			Vector3 boltPosition = grenade.transform.localPosition;
			boltPosition.y = 2.053f;
			grenade.transform.localPosition = boltPosition;
		}
		if (boltExplosive)
		{
			grenade.rigidbody.drag = float.PositiveInfinity;
			Object.Destroy((Rigidbody)grenade.GetComponent(typeof(Rigidbody)));
			Vector3 boltPosition = grenade.transform.localPosition;
			boltPosition.y = 2.053f;
			grenade.transform.localPosition = boltPosition;
			// Applies the same sticking as boltNormal. TimedExplosion records the position later,
			// when it detonates.
			StartCoroutine(TimedExplosion(grenade));
		}
	}

	/// <summary>
	/// The parameter shadows the grenade field. Plays the activation sound, waits 0.5 s, then
	/// records the position and runs the flash, smoke and sound. It hides the bolt and its tip, and
	/// destroys the object 1.5 s later.
	/// </summary>
	public IEnumerator TimedExplosion(GameObject grenade)
	{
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
		if (boltExplosive)
		{
			grenadeTip.renderer.enabled = false;
		}
		yield return new WaitForSeconds(1.5f);
		Object.Destroy(grenade);
	}

	/// <summary>
	/// Places a scorch mark at explosionHeight, so the caller must set that value first. grenadeRef
	/// cycles 2, 3, 4, 5, 0, 1 starting from 1, which shifts each mark 0 to 0.05 units along -X
	/// from the anchor. Each mark gets a random uniform scale of 0.08–0.12 and a random Z rotation,
	/// then is parented to the anchor.
	/// </summary>
	public void CreateMark()
	{
		GameObject currentMark = null;
		float size = Random.Range(0.08f, 0.12f);
		grenadeRef += 1;
		grenadeRef %= 6;
		currentMark = ((GameObject)Object.Instantiate(explosionMarkPrefab, new Vector3(explosionMarkInitialPosition.position.x - (0.01f * grenadeRef), explosionHeight, explosionMarkInitialPosition.position.z), explosionMarkInitialPosition.rotation));
		currentMark.transform.localScale = new Vector3(size, size, size);
		float randomRot = Random.Range(0f, 360f);
		Vector3 localRot = currentMark.transform.localEulerAngles;
		localRot.z = randomRot;
		currentMark.transform.localEulerAngles = localRot;
		currentMark.transform.parent = explosionMarkInitialPosition;
	}

	/// <summary>
	/// Leaves the mark first, then moves the rubble and the flash to explosionPosition. Over three
	/// frames the flash grows from small to large to medium, and it is hidden on the fourth.
	/// </summary>
	public IEnumerator CreateFlash()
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
}
