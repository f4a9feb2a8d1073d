/*
 * When a collider enters this trigger, bricks whose parent is named RigiBricks or RigiBricks3 wait
 * an optional delay, then get a non-kinematic Rigidbody with a random push and spin.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FindBricks : MonoBehaviour
{
    public float timedExplosionDelay = 0f;
    public bool triggered = false;

    public virtual IEnumerator OnTriggerEnter(Collider other)
    {
        GameObject brick = other.gameObject;

        if (brick.transform.parent != null && (brick.transform.parent.name == "RigiBricks" || brick.transform.parent.name == "RigiBricks3"))
        {
            Debug.Log(brick.gameObject.name);

            // Unity runs OnTriggerEnter as a coroutine here, so each entering brick waits on its
            // own without blocking others.
            yield return new WaitForSeconds(this.timedExplosionDelay);

            Rigidbody thisRigidbody = null;
            thisRigidbody = (Rigidbody)brick.GetComponent(typeof(Rigidbody));
            if (!thisRigidbody) thisRigidbody = (Rigidbody)brick.AddComponent(typeof(Rigidbody));

            // The range leans positive, so times 10 the x force spans -10 to 54 and most bricks
            // are pushed toward +x.
            float randomForce = UnityEngine.Random.Range(-1f, 5.4f);
            float randomRotationX = UnityEngine.Random.Range(-30f, 30f);
            float randomRotationY = UnityEngine.Random.Range(-15f, 15f);

            thisRigidbody.isKinematic = false;
            thisRigidbody.detectCollisions = true;
            thisRigidbody.AddForce(10 * randomForce, 0, 0);
            thisRigidbody.AddRelativeTorque(randomRotationX, randomRotationY, randomRotationY);
        }
    }

    public virtual void Main()
    {
    }
}
