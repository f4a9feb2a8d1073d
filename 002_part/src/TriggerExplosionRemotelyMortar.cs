/*
 * When a collider named Missile3D enters, logs it and sends Explode to constructorObject, without
 * error if nothing there handles it.
 */
using UnityEngine;

[System.Serializable]
public class TriggerExplosionRemotelyMortar : MonoBehaviour
{
	public GameObject constructorObject;
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.name == "Missile3D")
		{
			Debug.Log(string.Concat(new object[]
			                        {
				((Object)other).name,
				" is responsible"
			}));
			constructorObject.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
		}
	}
}
