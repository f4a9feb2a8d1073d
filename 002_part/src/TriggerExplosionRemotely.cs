/*
 * Sends Explode to constructorObject when a collider named Bomb enters, without requiring a
 * receiver.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerExplosionRemotely : MonoBehaviour
{
    public GameObject constructorObject;
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.name == "Bomb") constructorObject.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
    }
}
