/*
 * When a collider named "Missile" enters the trigger, logs it and sends "Explode" to
 * constructorObject. No error is raised if nothing there handles the message.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class TriggerExplosionRemotelyM72 : MonoBehaviour{
	public GameObject constructorObject;
	
	public virtual void  OnTriggerEnter( Collider  other  ) {
		if(((UnityEngine.Object)other).name == "Missile")
		{
			UnityEngine.Debug.Log(RuntimeServices.op_Addition(((UnityEngine.Object)other).name, " is responsible"));
			constructorObject.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void  Main() {
	}
}
