/*
 * When a collider named Missile enters, sends Explode to constructorObject, which may have no
 * receiver.
 */
using UnityEngine;

[System.Serializable]
public class TriggerExplosionRemotelyM79 : MonoBehaviour {


	public GameObject constructorObject;
	
   public void  OnTriggerEnter ( Collider other  ) {
		if (other.name == "Missile") {
			Debug.Log(other.name + " is responsible");
			constructorObject.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
		}
   }

}
