/*
 * Drives a projectile's impact on brick walls. When a collider whose parent is named RigiBricks or
 * RigiBricks3 enters the trigger, or an object named FarWall does, TriggerExplosion starts once.
 * For explosive types, bricks are then knocked loose with physics after timedExplosionDelay.
 * TriggerExplosion picks its effects from the mode flags and notifies constructorObject. Explosion
 * branches record explosionPosition and explosionHeight before starting CreateFlash, which reads
 * them to place the rubble, the flash and a scorch mark from CreateMark. explosionAlreadyTriggered
 * is the shared latch that limits the explosion to one per projectile.
 */
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;


[System.Serializable]
public class FindBricksTrigger21K : MonoBehaviour
{
	/// <summary>
	/// Seconds each brick waits after the hit before physics is applied to it.
	/// </summary>
	public float timedExplosionDelay;
	public GameObject grenade;
	public GameObject grenadeTip;
	public GameObject grenadeSmoke;
	public GameObject explosionMarkPrefab;
	public Transform explosionMarkInitialPosition;
	/// <summary>
	/// Cycling counter used by CreateMark to offset successive marks sideways; it stays in the
	/// range 0 to 5.
	/// </summary>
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
	/// <summary>
	/// Set by the first qualifying hit so that later trigger entries do not restart
	/// TriggerExplosion.
	/// </summary>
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
	/// <summary>
	/// Scales the sideways push each brick receives.
	/// </summary>
	public float explosiveMultiplier = 1;
	public Constructor21K Constructor21K;
	
	/// <summary>
	/// Runs as a coroutine because it waits before pushing the brick. Each brick that enters gets
	/// its own run, so the explosion starts once but every such brick is pushed.
	/// </summary>
	public virtual  IEnumerator OnTriggerEnter( Collider other )
	{
		bool shouldMove = true;
	 	GameObject brick = other.gameObject;
		string brickParentName = brick.transform.parent != null ? brick.transform.parent.name : null;
		if( brickParentName  !=  null )
		{
			if( brickParentName == "RigiBricks" || brickParentName == "RigiBricks3" )
			{
				if( !boltNormal && !grenadeM203Smoke )
				{
					if( !explosionAlreadyTriggered )
					{
						explosionAlreadyTriggered = true;
						StartCoroutine( TriggerExplosion() );
						// shouldMove is always true here, so the shake flag is raised only when
						// cameraShakeActive is true.
						if( Constructor21K != null && Constructor21K.cameraShakeActive == shouldMove )
							Constructor21K.shakeNow = true;
					}
					yield return new WaitForSeconds( timedExplosionDelay );
					if( !disablePhysics )
					{
						Rigidbody thisRigidbody  = null;
						thisRigidbody = ( Rigidbody )brick.GetComponent( typeof( Rigidbody ) );
						// Bricks without a Rigidbody get one added so they can be thrown.
						if( !thisRigidbody )
							thisRigidbody = ( Rigidbody )brick.AddComponent( typeof( Rigidbody ) );
						float randomForce = Random.Range( -1f, 5.4f );
						float randomRotationX = Random.Range( -30f, 30f );
						float randomRotationY = Random.Range( -15f, 15f );
						thisRigidbody.isKinematic = false;
						thisRigidbody.detectCollisions = true;
						// randomForce lies between -1 and 5.4, so with explosiveMultiplier 1 the x
						// force ranges from -10 to 54; a negative draw pushes the brick the other
						// way.
						thisRigidbody.AddForce( 10 * randomForce * explosiveMultiplier, 0, 0 );
						thisRigidbody.AddRelativeTorque( randomRotationX, randomRotationY, randomRotationY );
					}	
				}	
				else if( !explosionAlreadyTriggered )
				{
					// For plain bolts and smoke shells the brick stays put and only the effects
					// start.
					explosionAlreadyTriggered = true;
					StartCoroutine( TriggerExplosion() );	
				}
			}
		}
		// Hitting FarWall counts as a remote explosion, which makes the aimed-artillery branch
		// play the remote sound without a flash or mark.
		if( brick.name == "FarWall" && !explosionAlreadyTriggered )
		{
			explosionAlreadyTriggered = true;
			remoteExplosion = true;
			StartCoroutine( TriggerExplosion() );
		}
	}
	
	
	/// <summary>
	/// The mode flags are checked one after another, not as alternatives; because branches yield,
	/// any later flag that is also set runs only after the earlier branch's waits.
	/// </summary>
	public virtual  IEnumerator TriggerExplosion()
	{
		constructorObject.SendMessage( "MissileFinished", SendMessageOptions.DontRequireReceiver );
		if( grenadeNormal )
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition  = grenade.transform.position;
			StartCoroutine( CreateFlash() );
			grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
			if( !disableExplosionSound )
				audio.PlayOneShot( explosionSound );
			grenade.renderer.enabled = false;
			yield return new WaitForSeconds( 1.7f );
			Destroy( grenade );
		}
		if( grenadeM203Smoke )
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition  = grenade.transform.position;
			// The smoke shell becomes a solid, wider collider and drifts with a random downward
			// velocity while emitting; the emitter is calmed at 1.5 s, stopped at 3 s, and the
			// shell is removed at 6.5 s.
			ParticleEmitter emitter  = grenade.GetComponent( typeof( ParticleEmitter ) ) as ParticleEmitter;
			emitter.emit = true;
			float randomUp = Random.Range( -2.2f, -0.1f );
			grenade.rigidbody.velocity = new Vector3( -1, randomUp, 0 );
			audio.PlayOneShot( smokeGrenadeSound );
			grenade.collider.isTrigger = false;
			CapsuleCollider capCollider = ( CapsuleCollider )grenade.GetComponent( typeof( CapsuleCollider ) );
			capCollider.radius = 1f;
			yield return new WaitForSeconds( 1.5f );
			Vector3 localVelocity = emitter.localVelocity;
			localVelocity.y = 0.2f;
			emitter.localVelocity = localVelocity;
			emitter.maxSize = 0.3f;
			yield return new WaitForSeconds( 1.5f );
			emitter.emit = false;
			yield return new WaitForSeconds( 3.5f );
			Destroy( grenade );
		}
		if( grenadeM203Normal )
		{
			explosionHeight = grenade.transform.position.y;
			explosionPosition  = grenade.transform.position;
			StartCoroutine( CreateFlash() );
			grenadeSmoke.transform.position = grenade.transform.position;
			grenadeSmoke.particleEmitter.Emit(10);
			grenade.renderer.enabled = false;
			audio.PlayOneShot( explosionSound );
			yield return new WaitForSeconds( 1.2f );
			Destroy( grenade );
		}
		if( boltNormal )
		{
			audio.PlayOneShot( boltHitSound );
			explosionHeight = grenade.transform.position.y;
			explosionPosition  = grenade.transform.position;
			// Infinite drag followed by removing the Rigidbody freezes the bolt where it stuck;
			// its local height is then pinned to 2.053.
			grenade.rigidbody.drag = float.PositiveInfinity;
			Destroy( ( Rigidbody )grenade.GetComponent( typeof( Rigidbody ) ) );
			Vector3 boltPosition = grenade.transform.localPosition;
			boltPosition.y = 2.053f;
			grenade.transform.localPosition = boltPosition;
		}	
		if( boltExplosive )
		{
			audio.PlayOneShot( boltHitSound );
			grenade.rigidbody.drag = float.PositiveInfinity;
			Destroy( ( Rigidbody )grenade.GetComponent( typeof( Rigidbody ) ) );
			Vector3 boltPosition = grenade.transform.localPosition;
			boltPosition.y = 2.053f;
			grenade.transform.localPosition = boltPosition;
			// The explosive bolt goes off after the arming delay in TimedExplosion.
			StartCoroutine( TimedExplosion( grenade ) );	
		}
		if( aimedArtillery )
		{
			if( !remoteExplosion )
			{
				explosionHeight = grenade.transform.position.y;
				explosionPosition  = grenade.transform.position;
				StartCoroutine( CreateFlash() );
				grenadeSmoke.transform.position = grenade.transform.position;
				grenadeSmoke.particleEmitter.Emit(10);
				if( !disableExplosionSound )
					audio.PlayOneShot( explosionSound );
				grenade.renderer.enabled = false;
				yield return new WaitForSeconds( 1.7f );
				Destroy( grenade );
			}
			else
			{
				if( !disableExplosionSound )
					audio.PlayOneShot( remoteExplosionSound );
				grenade.renderer.enabled = false;
				yield return new WaitForSeconds( 1.7f );
				Destroy( grenade );
			}
		}
	}
	
	
	/// <summary>
	/// The grenade parameter shadows the field of the same name.
	/// </summary>
	public virtual  IEnumerator TimedExplosion( GameObject grenade )
	{
		audio.PlayOneShot( activationSound );
		yield return new WaitForSeconds( 0.5f );
		explosionHeight = grenade.transform.position.y;
		explosionPosition  = grenade.transform.position;
		StartCoroutine( CreateFlash() );
		grenadeSmoke.transform.position = grenade.transform.position;
		grenadeSmoke.particleEmitter.Emit(10);
		audio.PlayOneShot( explosionSound );
		grenade.renderer.enabled = false;
		if( boltExplosive )
			grenadeTip.renderer.enabled = false;
		yield return new WaitForSeconds( 1.5f );
		Destroy( grenade );
	}
	
	public virtual  void CreateMark()
	{
		GameObject go  = null;
		float randomSize = Random.Range( 0.08f, 0.12f );
		// Starting from 1, successive calls give 2, 3, 4, 5, 0, 1 and so on, shifting each mark 0
		// to 0.05 units along negative x so repeated hits do not stack exactly.
		grenadeRef += 1;
		grenadeRef %= 6;
		// The mark is placed at the recorded explosionHeight, so an explosion branch must set it
		// first.
		go =  Instantiate( explosionMarkPrefab, new Vector3( explosionMarkInitialPosition.position.x- 0.01f * grenadeRef, explosionHeight, explosionMarkInitialPosition.position.z ), explosionMarkInitialPosition.rotation ) as GameObject;
		go.transform.localScale = new Vector3( randomSize, randomSize, randomSize );
		float randomAngle = Random.Range( 0f, 360f );
		Vector3 markAngles = go.transform.localEulerAngles;
		markAngles.z = randomAngle;
		go.transform.localEulerAngles = markAngles;
		// Parenting to the reference transform keeps the marks attached to it.
		go.transform.parent = explosionMarkInitialPosition;
	}
	
	/// <summary>
	/// Moves rubble and flash to explosionPosition, which callers set beforehand, then scales the
	/// flash over three frames (thin, large, medium) before hiding it.
	/// </summary>
	public virtual  IEnumerator CreateFlash()
	{
		CreateMark();
		rubble.transform.position = explosionPosition;
		flash.transform.position = explosionPosition;
		rubble.Emit(30);
		flash.transform.localScale = new Vector3( 0.5f, 1, 0.5f );
		flash.renderer.enabled = true;
		yield return null;
		flash.transform.localScale = new Vector3( 3, 6, 6 );
		yield return null;
		flash.transform.localScale = new Vector3( 1, 2, 1 );
		yield return null;
		flash.renderer.enabled = false;
	}
	
	/// <summary>
	/// Silences explosionSound in the normal grenade and aimed-artillery branches, and also
	/// silences the remote sound; the M203 normal and timed explosions still play their sounds.
	/// </summary>
	public virtual  void DisableAudio()
	{
		disableExplosionSound = true;
	}
}
