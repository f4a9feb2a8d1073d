/*
 * Sends Explode to constructorObject when a collider named Missile3D enters. The send does not
 * require a receiver.
 */
using UnityEngine;
using System;

[Serializable]
public class TriggerExplosionRemotelyRPG : MonoBehaviour
{
	public GameObject constructorObject = null;

	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.name == "Missile3D")
		{
			Debug.Log((other.name + " is responsible"));
			constructorObject.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void Main()
	{
	}
}
