/*
 * Turns a projectile's contact with a brick wall into an explosion and knocks loose the bricks it
 * touches. Unity runs OnTriggerEnter as a coroutine for each contact: it may start
 * TriggerExplosion, then after timedExplosionDelay gives the brick a Rigidbody and a random push.
 * TriggerExplosion picks its effects from the weapon flags, and it or TimedExplosion records
 * explosionHeight and explosionPosition before starting CreateFlash, which reads them through
 * CreateMark. explosionAlreadyTriggered lets only the first contact start an explosion. Contacts
 * with boltNormal set skip both that latch and the push, and start TriggerExplosion on every
 * contact.
 */
using UnityEngine;
using System.Collections;

public class BazookaFindBricksTrigger : MonoBehaviour
{
    /// <summary>
    /// Seconds each brick contact waits after the explosion check before that brick is pushed.
    /// </summary>
    public float timedExplosionDelay = 0;
    public GameObject grenade = null;
    public GameObject grenadeTip = null;
    public GameObject grenadeSmoke = null;
    public GameObject explosionMarkPrefab = null;
    public Transform explosionMarkInitialPosition = null;
    /// <summary>
    /// Counter advanced by CreateMark; only its value modulo 6 is used, so marks take one of six x
    /// offsets.
    /// </summary>
    public float grenadeRef = 1;
    public AudioClip explosionSound = null;
    public AudioClip smokeGrenadeSound = null;
    public AudioClip activationSound = null;
    /// <summary>
    /// Written just before each CreateFlash start and read by CreateFlash and CreateMark: the
    /// projectile's position when it exploded.
    /// </summary>
    public float explosionHeight = 0;
    public Vector3 explosionPosition = new Vector3();
    public ParticleEmitter rubble = null;
    public GameObject flash = null;
    /// <summary>
    /// Latch shared by brick and back wall contacts so only the first of them starts an explosion.
    /// </summary>
    public bool explosionAlreadyTriggered = false;
    public bool disablePhysics = false;
    /// <summary>
    /// Weapon flags read by TriggerExplosion; each is tested on its own, so several true flags run
    /// several branches in order.
    /// </summary>
    public bool grenadeNormal = false;
    public bool grenadeM203Smoke = false;
    public bool grenadeM203Normal = false;
    public bool boltNormal = false;
    public bool boltExplosive = false;
    public AudioClip bricksFall1 = null;
    public AudioClip bricksFall2 = null;
    
    public virtual IEnumerator OnTriggerEnter(Collider other)
    {
        GameObject brick = other.gameObject;
        // Only children of "RigiBricks" or "RigiBricks3" count as bricks; a collider with no
        // parent is skipped here.
        if (brick.transform.parent != null && (((brick.transform.parent)).name == "RigiBricks" || ((brick.transform.parent)).name == "RigiBricks3"))
        {
            if (!(this.boltNormal))
            {
                if (this.explosionAlreadyTriggered == false)
                {
                    // Set before the coroutine starts, so a second brick entering in the same
                    // frame finds the latch closed.
                    this.explosionAlreadyTriggered = true;
                    StartCoroutine(TriggerExplosion());
                }
                // Every contact is its own coroutine, so each brick waits here on its own, whether
                // or not this contact started the explosion.
                yield return new WaitForSeconds(this.timedExplosionDelay);
                Rigidbody thisRigidbody = null;
                thisRigidbody = (Rigidbody)(brick.GetComponent(typeof(Rigidbody)));
                if (!(disablePhysics))
                {
                    // A brick without a Rigidbody gets one, so the force below has a body to act
                    // on; isKinematic false hands it to physics.
                    if (!((bool)(thisRigidbody)))
                    {
                        thisRigidbody = (Rigidbody)(brick.AddComponent(typeof(Rigidbody)));
                    }
                    float randomForceX = Random.Range(-2.0f, 5.4f);
                    float randomForceY = Random.Range(-0.5f, 0.5f);
                    float randomForceZ = Random.Range(-0.5f, 0.5f);
                    float randomRotationX = Random.Range(-40f, 40f);
                    float randomRotationY = Random.Range(-25f, 25f);
                    thisRigidbody.isKinematic = false;
                    thisRigidbody.detectCollisions = true;
                    // The x push leans forward: the random factor in -2 to 5.4 times 80 gives -160
                    // to 432, while y and z stay within ±5.
                    thisRigidbody.AddForce((80 * randomForceX), (10 * randomForceY), (10 * randomForceZ));
                    // randomRotationY supplies both the y and z torque, so those two axes always
                    // turn by the same amount.
                    thisRigidbody.AddRelativeTorque(randomRotationX, randomRotationY, randomRotationY);
                }
            }
            else
            {
                // Neither reads nor sets the latch, so a normal bolt reaches TriggerExplosion once
                // per brick it enters.
                StartCoroutine(TriggerExplosion());
            }
        }
        // Checked apart from the brick test: hitting the back wall can start the explosion but
        // pushes nothing.
        if (((brick)).name == "BackWallCollider" && (this.explosionAlreadyTriggered == false))
        {
            this.explosionAlreadyTriggered = true;
            StartCoroutine(TriggerExplosion());
        }
    }
    
    public virtual IEnumerator BrickSounds()
    {
        float randomBrickTime = Random.Range(0.2f, 0.5f);
        audio.PlayOneShot(this.bricksFall2);
        // At normal speed the later clips follow 0.05 to 0.2 s apart; at any other time scale the
        // gaps are 0.1 to 0.4 s and the clip order differs. Both branches play six clips.
        if ((Time.timeScale == 1))
        {
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(this.bricksFall1);
            randomBrickTime = Random.Range(0.05f, 0.2f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(this.bricksFall2);
            randomBrickTime = Random.Range(0.05f, 0.2f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(this.bricksFall1);
            randomBrickTime = Random.Range(0.05f, 0.2f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(this.bricksFall1);
            randomBrickTime = Random.Range(0.05f, 0.2f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(this.bricksFall1);
        }
        else
        {
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(this.bricksFall1);
            randomBrickTime = Random.Range(0.1f, 0.4f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(this.bricksFall1);
            randomBrickTime = Random.Range(0.1f, 0.4f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(this.bricksFall1);
            randomBrickTime = Random.Range(0.1f, 0.4f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(this.bricksFall2);
            randomBrickTime = Random.Range(0.1f, 0.4f);
            yield return new WaitForSeconds(randomBrickTime);
            audio.PlayOneShot(this.bricksFall1);
        }
    }
    
    public virtual IEnumerator TriggerExplosion()
    {
        if (grenadeNormal)
        {
            // Must be set before CreateFlash starts: StartCoroutine runs it up to its first yield
            // at once, and CreateMark reads these values there.
            explosionHeight = (grenade.transform.position.y);
            explosionPosition = grenade.transform.position;
            StartCoroutine(CreateFlash());
            grenadeSmoke.transform.position = grenade.transform.position;
            grenadeSmoke.particleEmitter.Emit(10);
            StartCoroutine(BrickSounds());
            audio.PlayOneShot(this.explosionSound);
            grenade.renderer.enabled = false;
            // The grenade is hidden at the blast but only destroyed 2 s later; this wait also
            // delays any later flagged branch.
            yield return new WaitForSeconds(2f);
            grenade.renderer.enabled = true;
            Destroy(grenade);
        }
        if (grenadeM203Smoke)
        {
            explosionHeight = (grenade.transform.position.y);
            explosionPosition = grenade.transform.position;
            Debug.Log(grenade);
            // The smoke round needs its own ParticleEmitter and Rigidbody. It is sent along -x
            // with a random downward speed of -2.2 to -0.1. After 1.5 s its smoke rises slowly
            // with smaller particles, and after 3 s the smoke stops. No flash, mark or rubble is
            // made.
            ParticleEmitter emitter = grenade.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
            emitter.emit = true;
            float randomUp = Random.Range(-2.2f, (-0.1f));
            Debug.Log(randomUp);
            grenade.rigidbody.velocity = new Vector3((-1), randomUp, 0);
            audio.PlayOneShot(this.smokeGrenadeSound);
            yield return new WaitForSeconds(1.5f);
            Vector3 velocity = emitter.localVelocity;
            velocity.y = 0.2f;
            emitter.localVelocity = velocity;
            emitter.maxSize = 0.3f;
            yield return new WaitForSeconds(1.5f);
            emitter.emit = false;
        }
        // Same blast as grenadeNormal, but the round stays visible and no brick sounds play.
        if (grenadeM203Normal)
        {
            explosionHeight = (grenade.transform.position.y);
            explosionPosition = grenade.transform.position;
            StartCoroutine(CreateFlash());
            grenadeSmoke.transform.position = grenade.transform.position;
            grenadeSmoke.particleEmitter.Emit(10);
            audio.PlayOneShot(this.explosionSound);
        }
        if (boltNormal)
        {
            explosionHeight = (grenade.transform.position.y);
            explosionPosition = grenade.transform.position;
            // Infinite drag halts the bolt for the rest of this frame, since Unity removes the
            // destroyed Rigidbody only at the end of the frame; the bolt is then set to a fixed
            // local height.
            grenade.rigidbody.drag = float.PositiveInfinity;
            Destroy((Rigidbody)grenade.GetComponent(typeof(Rigidbody)));
            Vector3 localPosition = grenade.transform.localPosition;
            localPosition.y = 2.053f;
            grenade.transform.localPosition = localPosition;
        }
        if (boltExplosive)
        {
            // Stops the bolt like the normal bolt, but the blast position is taken later, inside
            // TimedExplosion.
            grenade.rigidbody.drag = float.PositiveInfinity;
            Destroy((Rigidbody)grenade.GetComponent(typeof(Rigidbody)));
            Vector3 localPosition = grenade.transform.localPosition;
            localPosition.y = 2.053f;
            grenade.transform.localPosition = localPosition;
            StartCoroutine(TimedExplosion(grenade));
        }
    }
    
    /// <summary>
    /// The parameter hides the field of the same name; the only call shown passes that field.
    /// </summary>
    public virtual IEnumerator TimedExplosion(GameObject grenade)
    {
        audio.PlayOneShot(this.activationSound);
        yield return new WaitForSeconds(0.5f);
        // Read after the half-second wait, so the mark and flash use where the object sits when it
        // goes off.
        explosionHeight = (grenade.transform.position.y);
        explosionPosition = grenade.transform.position;
        StartCoroutine(CreateFlash());
        grenadeSmoke.transform.position = grenade.transform.position;
        grenadeSmoke.particleEmitter.Emit(10);
        audio.PlayOneShot(this.explosionSound);
        grenade.renderer.enabled = false;
        if (boltExplosive)
        {
            grenadeTip.renderer.enabled = false;
        }
        yield return new WaitForSeconds(1.5f);
        Destroy(grenade);
    }
    
    public virtual void CreateMark()
    {
        GameObject instantiatedGameObject = null;
        float scale = Random.Range(0.08f, 0.12f);
        // From the start value 1 the counter runs 2, 3, 4, 5, 0, 1, 2…; at 5 the mark sits 0.05
        // left of the anchor in x, at 0 it sits on it.
        grenadeRef += 1;
        grenadeRef = (grenadeRef % 6);
        // The height comes from the explosion, while x (minus the offset), z and rotation come
        // from the anchor.
        instantiatedGameObject = Instantiate(explosionMarkPrefab, new Vector3(((explosionMarkInitialPosition.position.x - (0.01f * (grenadeRef)))), explosionHeight, (explosionMarkInitialPosition.position.z)), explosionMarkInitialPosition.rotation) as GameObject;
        instantiatedGameObject.transform.localScale = new Vector3(scale, scale, scale);
        float angle = Random.Range(0f, 360f);
        Vector3 eulerAngles = instantiatedGameObject.transform.localEulerAngles;
        eulerAngles.z = angle;
        instantiatedGameObject.transform.localEulerAngles = eulerAngles;
        // Parenting last keeps the world placement already set, and the mark then moves with the
        // anchor.
        instantiatedGameObject.transform.parent = explosionMarkInitialPosition;
    }
    
    public virtual IEnumerator CreateFlash()
    {
        CreateMark();
        rubble.transform.position = explosionPosition;
        flash.transform.position = explosionPosition;
        rubble.Emit(30);
        // The flash changes size over three frames, 0.5×1×0.5, then 3×6×6, then 1×2×1, and is
        // hidden on the fourth frame.
        flash.transform.localScale = new Vector3(0.5f, 1f, 0.5f);
        flash.renderer.enabled = true;
        yield return null;
        flash.transform.localScale = new Vector3(3f, 6f, 6f);
        yield return null;
        flash.transform.localScale = new Vector3(1f, 2f, 1f);
        yield return null;
        flash.renderer.enabled = false;
    }
}
