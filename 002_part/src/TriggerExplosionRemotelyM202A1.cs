/*
 * Forwards rocket hits to constructorObject: each of four named rocket colliders entering this
 * trigger sends Explode with its own number, and other names do nothing.
 */
using UnityEngine;

[System.Serializable]
public class TriggerExplosionRemotelyM202A1 : MonoBehaviour {
	public GameObject constructorObject;
	public void OnTriggerEnter(Collider other)  
	{
		if (other.name == "UpperRocket")
			constructorObject.SendMessage("Explode", 1, SendMessageOptions.DontRequireReceiver );
		if (other.name == "UpperRocket02")
			constructorObject.SendMessage("Explode", 3, SendMessageOptions.DontRequireReceiver );
		if (other.name == "LowerRocket")
			constructorObject.SendMessage("Explode", 2, SendMessageOptions.DontRequireReceiver );
		if (other.name == "LowerRocket02")
			constructorObject.SendMessage("Explode", 4, SendMessageOptions.DontRequireReceiver );
	}
}
