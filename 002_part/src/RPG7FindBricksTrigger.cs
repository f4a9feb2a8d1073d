/*
 * A trigger volume reacts to colliders entering it. Bricks whose parent is named RigiBricks or
 * RigiBricks3 start the explosion once and then each get a Rigidbody and a random push. An object
 * named BackWallCollider also starts the explosion. TriggerExplosion picks its effects from the
 * inspector flags. Each flag's branch writes explosionHeight and explosionPosition, then starts
 * CreateFlash or TimedExplosion, which read those fields to place the scorch mark, rubble and
 * flash.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class RPG7FindBricksTrigger : MonoBehaviour
{
	/// <summary>
	/// Seconds each touched brick waits, after the explosion has been started, before it is given a
	/// Rigidbody and pushed.
	/// </summary>
	public float timedExplosionDelay = 0;
	public GameObject grenade = null;
	public GameObject grenadeTip = null;
	public GameObject grenadeSmoke = null;
	public GameObject explosionMarkPrefab = null;
	public Transform explosionMarkInitialPosition = null;
	/// <summary>
	/// Counter that CreateMark cycles through 0 to 5 to shift each new mark sideways. Starting from
	/// 1, the marks use 2, 3, 4, 5, 0, 1 in turn.
	/// </summary>
	public float grenadeRef = 1f;
	public AudioClip explosionSound = null;
	public AudioClip smokeGrenadeSound = null;
	public AudioClip activationSound = null;
	/// <summary>
	/// Written by the explosion branches before CreateFlash runs, so the mark's height comes from
	/// where the grenade was when it went off.
	/// </summary>
	public float explosionHeight;
	public Vector3 explosionPosition;
	public ParticleEmitter rubble = null;
	public GameObject flash = null;
	/// <summary>
	/// Only the brick path and the back wall path set this, and nothing here clears it, so later
	/// contacts on those paths do not start another explosion.
	/// </summary>
	public bool explosionAlreadyTriggered;
	/// <summary>
	/// The five flags are checked one after another in TriggerExplosion, so setting more than one
	/// runs each matching branch.
	/// </summary>
	public bool grenadeNormal = false;
	public bool grenadeM203Smoke = false;
	public bool grenadeM203Normal = false;
	public bool boltNormal = false;
	public bool boltExplosive = false;
	public AudioClip bricksFall1 = null;
	public AudioClip bricksFall2 = null;

	/// <summary>
	/// Unity runs this as a coroutine, so every entering collider gets its own independent run of
	/// the delay and push below.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter(Collider other)
	{
		GameObject brick = other.gameObject;
		// A touched collider with no parent transform is skipped here, so the back wall check
		// below is still reached.
		if(brick.transform.parent != null && (brick.transform.parent.name == "RigiBricks" || brick.transform.parent.name == "RigiBricks3"))
		{
			// With boltNormal set, bricks are not pushed, and each brick contact starts
			// TriggerExplosion without checking or setting the one-shot flag.
			if(!(boltNormal))
			{
				if(!explosionAlreadyTriggered)
				{
					explosionAlreadyTriggered = true;
					StartCoroutine(TriggerExplosion());
				}
				// Every brick waits here, not just the first one, so the explosion effects start
				// before any brick moves.
				yield return new WaitForSeconds(timedExplosionDelay);
				Rigidbody thisRigidbody = null;
				thisRigidbody = (Rigidbody)brick.GetComponent(typeof(Rigidbody));
				// A Rigidbody is added on demand so that bricks without one can still be thrown.
				if(!(thisRigidbody))
				{
					thisRigidbody = (Rigidbody)brick.AddComponent(typeof(Rigidbody));
				}
				// The X range is skewed positive and later scaled by 80, giving a push of -160 to
				// 432. Y and Z are scaled by 10, giving -5 to 5.
				float randomForceX = UnityEngine.Random.Range(-2f, 5.4f);
				float randomForceY = UnityEngine.Random.Range(-0.5f, 0.5f);
				float randomForceZ = UnityEngine.Random.Range(-0.5f, 0.5f);
				float randomRotationX = UnityEngine.Random.Range(-40f, 40f);
				float randomRotationY = UnityEngine.Random.Range(-25f, 25f);
				thisRigidbody.isKinematic = false;
				thisRigidbody.detectCollisions = true;
				thisRigidbody.AddForce(80 * randomForceX, 10 * randomForceY, 10 * randomForceZ);
				// The Y torque value is reused for the Z axis.
				thisRigidbody.AddRelativeTorque(randomRotationX, randomRotationY, randomRotationY);
			}
			else
			{
				StartCoroutine(TriggerExplosion());
			}
		}
		// The back wall check runs even when the collider was a brick, and it sets
		// explosionAlreadyTriggered before starting the explosion.
		if(brick.name == "BackWallCollider")
		{
			if(!explosionAlreadyTriggered)
			{
				explosionAlreadyTriggered = true;
				StartCoroutine(TriggerExplosion());
			}
		}
	}

	public virtual IEnumerator BrickSounds()
	{
		// The first pause before the second clip lies between 0.2 and 0.5 seconds.
		float randomBrickTime = UnityEngine.Random.Range(0.2f, 0.5f);
		audio.PlayOneShot(bricksFall2);
		// At normal time scale the later gaps are 0.05 to 0.2 seconds. At any other time scale
		// they are 0.1 to 0.4 seconds, with a different order of clips.
		if(Time.timeScale == 1)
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

	public virtual IEnumerator TriggerExplosion()
	{
		if(grenadeNormal)
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			StartCoroutine(CreateFlash());
			grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
			StartCoroutine(BrickSounds());
			audio.PlayOneShot(explosionSound);
			// The grenade is hidden for 2 seconds while the effects play, then shown again just
			// before it is destroyed.
			grenade.renderer.enabled = false;
			yield return new WaitForSeconds(2);
			grenade.renderer.enabled = true;
			Destroy(grenade);
		}
		if(grenadeM203Smoke)
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			Debug.Log(grenade);
			ParticleEmitter emitter = grenade.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
			emitter.emit = true;
			// The X velocity is fixed at -1 and the Y velocity is random between -2.2 and -0.1, so
			// the smoke grenade always drifts downward.
			float randomUp = UnityEngine.Random.Range(-2.2f, -0.1f);
			Debug.Log(randomUp);
			grenade.rigidbody.velocity = new Vector3(-1, randomUp, 0);
			audio.PlayOneShot(smokeGrenadeSound);
			yield return new WaitForSeconds(1.5f);
			float up;
			float _up;
			_up = up = 0.2f;
			Vector3 vector;
			Vector3 _vector;
			// After 1.5 seconds the emitter's local Y velocity is set to 0.2 and its particle size
			// is capped, then emission stops 1.5 seconds later.
			_vector = vector = emitter.localVelocity;
			float y;
			_vector.y = y = _up;
			Vector3 localVelocity;
			emitter.localVelocity = localVelocity = _vector;
			emitter.maxSize = 0.3f;
			yield return new WaitForSeconds(1.5f);
			emitter.emit = false;
		}
		// Same effects as the normal grenade, but with no brick sounds and the grenade object is
		// left in place.
		if(grenadeM203Normal)
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			StartCoroutine(CreateFlash());
			grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
			audio.PlayOneShot(explosionSound);
		}
		if(boltNormal)
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			// Infinite drag stops the bolt in the frame before its Rigidbody is removed. Its local
			// Y is then pinned to 2.053 so it stays stuck where it hit.
			grenade.rigidbody.drag = Mathf.Infinity;
			Destroy((Rigidbody)grenade.GetComponent(typeof(Rigidbody)));
			float height;
			float _height;
			_height = height = 2.053f;
			Vector3 localPosition;
			Vector3 _localPosition;
			_localPosition = localPosition = grenade.transform.localPosition;
			float y;
			_localPosition.y = y = _height;
			Vector3 transform0;
			grenade.transform.localPosition = transform0 = _localPosition;
		}
		// The bolt is pinned the same way, but the explosion position is recorded only when
		// TimedExplosion fires 0.5 seconds later.
		if(boltExplosive)
		{
			grenade.rigidbody.drag = Mathf.Infinity;
			Destroy((Rigidbody)grenade.GetComponent(typeof(Rigidbody)));
			float height;
			float _height;
			_height = height = 2.053f;
			Vector3 localPosition;
			Vector3 _localPosition;
			_localPosition = localPosition = grenade.transform.localPosition;
			float y;
			_localPosition.y = y = _height;
			Vector3 transform0;
			grenade.transform.localPosition = transform0 = _localPosition;
			StartCoroutine(TimedExplosion(grenade));
		}
	}

	/// <summary>
	/// The parameter shadows the grenade field. The only caller here passes that same field.
	/// </summary>
	public virtual IEnumerator TimedExplosion(GameObject grenade)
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
		// The tip is hidden only for explosive bolts.
		if(boltExplosive)
		{
			grenadeTip.renderer.enabled = false;
		}
		yield return new WaitForSeconds(1.5f);
		Destroy(grenade);
	}

	/// <summary>
	/// The mark takes X from the anchor minus 0.01 times grenadeRef, Y from explosionHeight and Z
	/// from the anchor. It gets a random uniform scale of 0.08 to 0.12 and a random Z spin, and is
	/// parented to the anchor.
	/// </summary>
	public virtual void CreateMark()
	{
		GameObject gameObject = null;
		float scale = UnityEngine.Random.Range(0.08f, 0.12f);
		grenadeRef += 1;
		grenadeRef %= 6;
		gameObject = Instantiate(explosionMarkPrefab, new Vector3(explosionMarkInitialPosition.position.x - 0.01f * grenadeRef, explosionHeight, explosionMarkInitialPosition.position.z), explosionMarkInitialPosition.rotation) as GameObject;
		gameObject.transform.localScale = new Vector3(scale, scale, scale);
		Vector3 localEulerAngles;
		localEulerAngles = gameObject.transform.localEulerAngles;
		float z;
		localEulerAngles.z = z = UnityEngine.Random.Range(0f, 360f);
		Vector3 transform;
		gameObject.transform.localEulerAngles = transform = localEulerAngles;
		gameObject.transform.parent = explosionMarkInitialPosition;
	}

	/// <summary>
	/// Places the mark, bursts 30 rubble particles at explosionPosition, and grows and shrinks the
	/// flash over three frames before hiding it.
	/// </summary>
	public virtual IEnumerator CreateFlash()
	{
		CreateMark();
		Debug.Log(("explosion at " + explosionPosition));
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

	public virtual void Main()
	{
	}
}
