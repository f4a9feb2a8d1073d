/*
 * Reacts to objects entering this trigger by their exact name: it explodes them, turns them into
 * falling smoke sources or stops them where they are. Each branch copies the hit point into
 * explosionPosition and explosionHeight before CreateFlash runs, because CreateFlash and
 * CreateMark read those fields. A shared flag blocks later hits until ResetTrigger clears it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TriggerExplosion : MonoBehaviour
{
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
    public GameObject flash;
    /// <summary>
    /// Set on each accepted hit and cleared 0.3 seconds later, so any other object entering during
    /// that time is ignored.
    /// </summary>
    public bool explosionAlreadyTriggered = false;
    
    public virtual IEnumerator OnTriggerEnter(Collider other)
    {
        // Only objects with an enabled renderer and a tag other than projectile are handled.
        // Returning IEnumerator lets Unity run this as a coroutine, so the smoke branch can wait.
        if(explosionAlreadyTriggered == false && other.tag != "projectile" && other.gameObject.renderer && other.gameObject.renderer.enabled)
        {
            explosionAlreadyTriggered = true;
            StartCoroutine(ResetTrigger());
            var grenade = other.gameObject;
            
            // The position is copied before the grenade is destroyed.
            if (grenade.name == "3DGrenade(Clone)")
            {
                explosionHeight = grenade.transform.position.y;
                explosionPosition = grenade.transform.position;
                StartCoroutine(CreateFlash());
                grenadeSmoke.transform.position = grenade.transform.position;
                grenadeSmoke.particleEmitter.Emit(10);
                Destroy(grenade);
                audio.PlayOneShot(explosionSound);
            }
            
            if (grenade.name == "3DGrenadeM203(SmokeGrenade)(Clone)")
            {
                explosionHeight = grenade.transform.position.y;
                explosionPosition = grenade.transform.position;
                // The smoke grenade is kept and its own trigger flag is set. Its collider becomes
                // solid, and it is pushed left with a random vertical speed between -2.2 and -0.1.
                var grenadeScript = grenade.GetComponent(typeof(FindBricksTrigger)) as FindBricksTrigger;
                grenadeScript.explosionAlreadyTriggered = true;
                var grenadeCollider = grenade.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;
                grenadeCollider.isTrigger = false;
                var emitter = grenade.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
                emitter.emit = true;
                var randomUp = Random.Range(-2.2f,-.1f);
                Debug.Log(randomUp);
                grenade.rigidbody.velocity = new Vector3(-1,randomUp,0);
                audio.PlayOneShot(smokeGrenadeSound);
                yield return new WaitForSeconds(1.5f);
                // The emitter is checked because the grenade may be destroyed during the wait, and
                // destroyed Unity objects test false. After 1.5 seconds the plume drifts upward
                // with smaller particles, and it stops at 3 seconds.
                if(emitter) { Vector3 velocity = emitter.localVelocity; velocity.y = 0.2f; emitter.localVelocity = velocity; }
                if(emitter) emitter.maxSize = 0.3f;
                yield return new WaitForSeconds(1.5f);
                if(emitter) emitter.emit = false;
            }                       

            if (grenade.name == "3DGrenadeM203(Clone)")
            {
                explosionHeight = grenade.transform.position.y;
                explosionPosition = grenade.transform.position;
                StartCoroutine(CreateFlash());
                grenadeSmoke.transform.position = grenade.transform.position;
                grenadeSmoke.particleEmitter.Emit(10);
                audio.PlayOneShot(explosionSound);
            }    
            
            if (grenade.name == "BoltFree(Clone)Explosive")
            {
                // Infinite drag halts the bolt before its Rigidbody is removed, so it stays stuck
                // where it hit, and TimedExplosion blows it up half a second later.
                grenade.rigidbody.drag = Mathf.Infinity;
                Destroy ((Rigidbody) grenade.GetComponent(typeof(Rigidbody)));
                StartCoroutine(TimedExplosion(grenade));
            }
            
            // Names are compared exactly, so this branch never also catches the explosive bolt.
            // The plain bolt only sticks and records its position.
            if (grenade.name == "BoltFree(Clone)")
            {
                explosionHeight = grenade.transform.position.y;
                explosionPosition = grenade.transform.position;
                grenade.rigidbody.drag = Mathf.Infinity;
                Destroy ((Rigidbody) grenade.GetComponent(typeof(Rigidbody)));
            }     
        }
    }
    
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
        Destroy(grenade);        
    }
    
    public virtual void CreateMark(){
        GameObject explosionMark = null;
        var size = Random.Range(0.08f,0.12f);
        
        // grenadeRef cycles from 0 to 5, going 2, 3, 4, 5, 0, 1 from its start of 1. Each mark is
        // placed 0.01 further along negative x per step, so the marks spread over six spots across
        // 0.05.
        grenadeRef += 1;
        grenadeRef = grenadeRef % 6f;
        
        explosionMark = Instantiate(explosionMarkPrefab, new Vector3(explosionMarkInitialPosition.position.x -0.01f * grenadeRef, explosionHeight, explosionMarkInitialPosition.position.z), 
        explosionMarkInitialPosition.rotation) as GameObject;
        
        explosionMark.transform.localScale = new Vector3(size,size,size);
        
        var tempRndRotation = Random.Range(0f,360f);
        Vector3 markAngles = explosionMark.transform.localEulerAngles;
        markAngles.z = tempRndRotation;
        explosionMark.transform.localEulerAngles = markAngles;
        explosionMark.transform.parent = explosionMarkInitialPosition;
    }
    
    public virtual IEnumerator CreateFlash()
    {
        CreateMark();
        Debug.Log("explosion at "+explosionPosition);
        // The flash is resized on three consecutive frames and hidden on the fourth.
        rubble.transform.position = explosionPosition;
        flash.transform.position = explosionPosition;
        rubble.Emit(30);
        flash.transform.localScale = new Vector3 (0.5f, 1f, 0.5f);
        flash.renderer.enabled = true;
        yield return null;
        flash.transform.localScale = new Vector3 (3f, 6f, 6f);
        yield return null;
        flash.transform.localScale = new Vector3 (1f, 2f, 1f);
        yield return null;
        flash.renderer.enabled = false;
    }
    
    public virtual void MoveColliderBack()
    {
        // Each call moves the collider 0.01 along local x until x reaches 7.5, and it can
        // overshoot by less than one step.
        if(transform.localPosition.x < 7.5f)
        {
            Vector3 localPosition = transform.localPosition;
            localPosition.x = transform.localPosition.x + 0.01f;
            transform.localPosition = localPosition;
        }
    }
    
    public virtual IEnumerator ResetTrigger()
    {
        yield return new WaitForSeconds(0.3f);
        explosionAlreadyTriggered = false;
    }
}
