/*
 * When a collider named "Missile" enters, logs it and sends "Explode" to constructorObject, which
 * need not handle that message.
 */
using UnityEngine;

public class TriggerExplosionRemotelyBazooka : MonoBehaviour
{
    public GameObject constructorObject = null;
    public virtual void OnTriggerEnter(Collider other)
    {
        if (((other)).name == "Missile")
        {
            Debug.Log(((other)).name + " is responsible");
            constructorObject.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
        }
    }
}
