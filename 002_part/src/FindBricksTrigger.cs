/*
 * Reacts when a projectile's trigger collider touches scene objects, and picks by the other
 * object's tag or name whether to start the projectile's explosion and, for bricks, whether to
 * knock the brick loose with physics. The explosion coroutine runs one block for each enabled
 * projectile-kind flag (hand grenade, M203 smoke or normal, plain or explosive bolt, aimed
 * artillery, anti-aircraft). Each block places effects at the projectile, plays sounds and
 * destroys it after a delay. The explosionAlreadyTriggered flag keeps the explosion from starting
 * more than once per object. The effect helpers read explosionHeight and explosionPosition, so
 * each block records them before calling those helpers.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FindBricksTrigger : MonoBehaviour {
	public float timedExplosionDelay;
	public GameObject grenade;
	public GameObject grenadeTip;
	public GameObject grenadeSmoke;
	public GameObject explosionMarkPrefab;
	public Transform explosionMarkInitialPosition;
	public float grenadeRef = 1.0f;
	public AudioClip explosionSound;
	public AudioClip remoteExplosionSound;
	public AudioClip aaSound2;
	public AudioClip aaSound3;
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
	public bool antiAircraft;
	public bool remoteExplosion;
	public float explosiveMultiplier = 1.0f;

	/// <summary>
	/// Unity runs this as a coroutine because it returns IEnumerator, so the wait in the brick
	/// branch delays only this contact's physics. Each branch sets explosionAlreadyTriggered before
	/// starting TriggerExplosion, so a later contact with any object never starts a second
	/// explosion.
	/// </summary>
	public IEnumerator OnTriggerEnter(Collider other) {
		GameObject brick = other.gameObject;
		if (brick.tag == "BreakableWood") {
			if (!explosionAlreadyTriggered) {
				explosionAlreadyTriggered = true;
				StartCoroutine(TriggerExplosion());
			}
		} else if (brick.tag == "Bricks") {
			// Bricks are knocked loose only when the projectile is neither a plain bolt nor an
			// M203 smoke round; those two only start the explosion once and leave the brick in
			// place.
			if (!boltNormal && !grenadeM203Smoke) {
				if (!explosionAlreadyTriggered) {
					explosionAlreadyTriggered = true;
					StartCoroutine(TriggerExplosion());
				}
				// The wait happens even when an earlier contact already started the explosion, so
				// every brick touched moves after the same timedExplosionDelay.
				yield return new WaitForSeconds(timedExplosionDelay);
				if (!disablePhysics) {
					Rigidbody thisRigidbody = brick.GetComponent<Rigidbody>();
					// A brick without a Rigidbody gets one here, so static wall pieces become
					// physical only when struck.
					if (!thisRigidbody) thisRigidbody = brick.AddComponent<Rigidbody>();
					// The push is along world x only, scaled by 10 and explosiveMultiplier: a draw
					// of 5 with multiplier 2 gives a force of 100, and a negative draw, down to
					// -0.25, pushes slightly the other way.
					float randomForce = Random.Range(-0.25f, 10.4f);
					float randomRotationX = Random.Range(-30f, 30f);
					float randomRotationY = Random.Range(-15f, 15f);
					thisRigidbody.isKinematic = false;
					thisRigidbody.detectCollisions = true;
					thisRigidbody.AddForce(10 * randomForce * explosiveMultiplier, 0f, 0f);
					thisRigidbody.AddRelativeTorque(randomRotationX, randomRotationY, randomRotationY);
				}
			} else if (!explosionAlreadyTriggered) {
				explosionAlreadyTriggered = true;
				StartCoroutine(TriggerExplosion());
			}
		}
		if (brick.name == "FarGround") {
			Debug.Log("Ground Explosion");
			if (!explosionAlreadyTriggered) {
				explosionAlreadyTriggered = true;
				// Marking the explosion remote changes the message sent to the constructor and,
				// for aimed artillery, which effects play.
				remoteExplosion = true;
				StartCoroutine(TriggerExplosion());
			}
		}
		if (brick.tag == "SmokeGround" && !explosionAlreadyTriggered) {
			explosionAlreadyTriggered = true;
			StartCoroutine(TriggerExplosion());
		}
	}

	public IEnumerator TriggerExplosion() {
		// MissileFinished carries "Remote" or "Wall" depending on remoteExplosion;
		// DontRequireReceiver means no error is raised when the constructor has no such method.
		if (sendMessageToConstructor) {
			if (remoteExplosion) constructorObject.SendMessage("MissileFinished", "Remote", SendMessageOptions.DontRequireReceiver);
			else constructorObject.SendMessage("MissileFinished", "Wall", SendMessageOptions.DontRequireReceiver);
		}
		// The kind flags are checked one after another rather than as alternatives, so if several
		// are set each block runs in turn, and the waits inside one block delay the blocks after
		// it.
		if (grenadeNormal) {
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			StartCoroutine(CreateFlash());
			grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
			if (!disableExplosionSound) audio.PlayOneShot(explosionSound);
			grenade.renderer.enabled = false;
			yield return new WaitForSeconds(1.7f);
			Destroy(grenade);
		}
		if (grenadeM203Smoke) {
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			ParticleEmitter emitter = grenade.GetComponent<ParticleEmitter>();
			emitter.emit = true;
			// The smoke round is moved 0.3 back along x and given a leftward, randomly downward
			// velocity. It is then made solid with a radius 1 capsule, so it rests on surfaces
			// while the emitter smokes.
			float randomUp = Random.Range(-2.2f, -0.1f);
			Vector3 grenadePosition = grenade.transform.position;
			grenadePosition.x = grenadePosition.x - 0.3f;
			grenade.transform.position = grenadePosition;
			grenade.rigidbody.velocity = new Vector3(-1f, randomUp, 0f);
			audio.PlayOneShot(smokeGrenadeSound);
			grenade.collider.isTrigger = false;
			CapsuleCollider capCollider = grenade.GetComponent<CapsuleCollider>();
			capCollider.radius = 1f;
			yield return new WaitForSeconds(1.5f);
			// After 1.5 seconds the smoke drifts up more slowly and shrinks. It stops emitting 1.5
			// seconds later, and the object is destroyed 5.5 seconds after that, 8.5 seconds in
			// all.
			Vector3 localVelocity = emitter.localVelocity;
			localVelocity.y = 0.2f;
			emitter.localVelocity = localVelocity;
			emitter.maxSize = 0.3f;
			yield return new WaitForSeconds(1.5f);
			emitter.emit = false;
			yield return new WaitForSeconds(5.5f);
			Destroy(grenade);
		}
		if (grenadeM203Normal) {
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			StartCoroutine(CreateFlash());
			grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
			grenade.renderer.enabled = false;
			audio.PlayOneShot(explosionSound);
			yield return new WaitForSeconds(1.2f);
			Destroy(grenade);
		}
		if (boltNormal) {
			audio.PlayOneShot(boltHitSound);
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			// The bolt is halted by infinite drag and then by losing its Rigidbody. Its local
			// height is set to 2.053, so it sits embedded at a fixed spot.
			grenade.rigidbody.drag = float.PositiveInfinity;
			Destroy(grenade.GetComponent<Rigidbody>());
			Vector3 boltPosition = grenade.transform.localPosition;
			boltPosition.y = 2.053f;
			grenade.transform.localPosition = boltPosition;
		}
		if (boltExplosive) {
			audio.PlayOneShot(boltHitSound);
			grenade.rigidbody.drag = float.PositiveInfinity;
			Destroy(grenade.GetComponent<Rigidbody>());
			Vector3 boltPosition = grenade.transform.localPosition;
			boltPosition.y = 2.053f;
			grenade.transform.localPosition = boltPosition;
			// Explosive bolts detonate later through TimedExplosion, which is started here without
			// waiting for it.
			StartCoroutine(TimedExplosion(grenade));
		}
		if (aimedArtillery) {
			// Remote artillery hits play only the remote sound and hide the shell, with no flash,
			// smoke or scorch mark.
			if (!remoteExplosion) {
				explosionHeight = grenade.transform.position.y;
				explosionPosition = grenade.transform.position;
				StartCoroutine(CreateFlash());
				grenadeSmoke.transform.position = grenade.transform.position;
				grenadeSmoke.particleEmitter.Emit(10);
				if (!disableExplosionSound) audio.PlayOneShot(explosionSound);
				grenade.renderer.enabled = false;
				yield return new WaitForSeconds(1.7f);
				Destroy(grenade);
			} else {
				if (!disableExplosionSound) audio.PlayOneShot(remoteExplosionSound);
				grenade.renderer.enabled = false;
				yield return new WaitForSeconds(1.7f);
				Destroy(grenade);
			}
		}
		if (antiAircraft) {
			explosionHeight = grenade.transform.position.y;
			explosionPosition = grenade.transform.position;
			StartCoroutine(CreateBulletFlash());
			grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(3);
			if (!disableExplosionSound) {
				// Random.Range with ints excludes 20, so the draw is 0 to 19. A draw of 0–7 picks
				// explosionSound (8 of 20), 8–14 picks aaSound2 (7) and 15–19 picks aaSound3 (5);
				// explosionSound is then played as well.
				int randomSoundRef = Random.Range(0, 20);
				if (randomSoundRef <= 7) audio.PlayOneShot(explosionSound);
				else if (randomSoundRef <= 14) audio.PlayOneShot(aaSound2);
				else audio.PlayOneShot(aaSound3);
				audio.PlayOneShot(explosionSound);
			}
			grenade.renderer.enabled = false;
			yield return new WaitForSeconds(1.7f);
			Destroy(grenade);
		}
	}

	public IEnumerator TimedExplosion(GameObject grenade) {
		audio.PlayOneShot(activationSound);
		yield return new WaitForSeconds(0.5f);
		explosionHeight = grenade.transform.position.y;
		explosionPosition = grenade.transform.position;
		StartCoroutine(CreateFlash());
		grenadeSmoke.transform.position = grenade.transform.position;
		grenadeSmoke.particleEmitter.Emit(10);
		audio.PlayOneShot(explosionSound);
		grenade.renderer.enabled = false;
		// For explosive bolts the tip is hidden and, unless it is tagged Projectile, gets a small
		// kinematic trigger sphere. The sphere's center starts 0.1 forward in z and slides back
		// 0.005 per frame for 20 frames, ending at its starting center.
		if (boltExplosive) {
			grenadeTip.renderer.enabled = false;
			if (grenadeTip.tag != "Projectile") {
				SphereCollider woodCollider = grenadeTip.AddComponent<SphereCollider>();
				woodCollider.radius = 0.04f;
				woodCollider.isTrigger = true;
				Rigidbody tipRigidbody = grenadeTip.AddComponent<Rigidbody>();
				tipRigidbody.isKinematic = true;
				Vector3 center = woodCollider.center;
				center.z = center.z + 0.1f;
				woodCollider.center = center;
				for (int i = 0; i < 20; i++) {
					Vector3 stepCenter = woodCollider.center;
					stepCenter.z = stepCenter.z - 0.005f;
					woodCollider.center = stepCenter;
					yield return null;
				}
			}
		}
		yield return new WaitForSeconds(1.5f);
		Destroy(grenade);
	}

	public void CreateMark() {
		float markScale = Random.Range(0.08f, 0.12f);
		// Starting from 1, grenadeRef cycles 2,3,4,5,0,1, so successive marks are shifted up to
		// 0.05 left of the anchor in x and do not stack exactly.
		grenadeRef += 1;
		grenadeRef %= 6;
		// The mark takes x and z from the anchor but y from explosionHeight, and is then parented
		// to the anchor so it moves with it.
		GameObject mark = Instantiate(explosionMarkPrefab, new Vector3(explosionMarkInitialPosition.position.x - 0.01f * grenadeRef, explosionHeight, explosionMarkInitialPosition.position.z), explosionMarkInitialPosition.rotation) as GameObject;
		mark.transform.localScale = new Vector3(markScale, markScale, markScale);
		Vector3 angles = mark.transform.localEulerAngles;
		angles.z = Random.Range(0f, 360f);
		mark.transform.localEulerAngles = angles;
		mark.transform.parent = explosionMarkInitialPosition;
	}

	/// <summary>
	/// The flash shows for three frames, growing and then shrinking, and is hidden on the fourth.
	/// Rubble and flash go to explosionPosition, so that field must be set before this runs.
	/// </summary>
	public IEnumerator CreateFlash() {
		CreateMark();
		rubble.transform.position = explosionPosition;
		flash.transform.position = explosionPosition;
		rubble.Emit(30);
		flash.transform.localScale = new Vector3(0.5f, 1f, 0.5f);
		flash.renderer.enabled = true;
		yield return null;
		flash.transform.localScale = new Vector3(3f, 6f, 6f);
		yield return null;
		flash.transform.localScale = new Vector3(1f, 2f, 1f);
		yield return null;
		flash.renderer.enabled = false;
	}

	/// <summary>
	/// Same three-frame flash at half scale, with 10 rubble particles and no scorch mark.
	/// </summary>
	public IEnumerator CreateBulletFlash() {
		rubble.transform.position = explosionPosition;
		flash.transform.position = explosionPosition;
		rubble.Emit(10);
		flash.transform.localScale = new Vector3(0.25f, 0.5f, 0.25f);
		flash.renderer.enabled = true;
		yield return null;
		flash.transform.localScale = new Vector3(1.5f, 3f, 3f);
		yield return null;
		flash.transform.localScale = new Vector3(0.5f, 1f, 0.5f);
		yield return null;
		flash.renderer.enabled = false;
	}

	/// <summary>
	/// Only the explosion sounds guarded by this flag go silent; the smoke, bolt-hit, activation,
	/// M203 normal and timed bolt explosion sounds still play.
	/// </summary>
	public void DisableAudio() {
		disableExplosionSound = true;
	}
}
