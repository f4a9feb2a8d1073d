/*
 * Passes a trigger hit by an object named "Missile" to constructorObject as an Explode message,
 * which is allowed to have no receiver.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class TriggerExplosionRemotelyAT4 : MonoBehaviour {
	public GameObject constructorObject;
	
	public virtual void OnTriggerEnter( Collider other  )  {
		if (other.name == "Missile")
		{
			Debug.Log(other.name + " is responsible");
			constructorObject.SendMessage("Explode",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void Main()
	{}
}
