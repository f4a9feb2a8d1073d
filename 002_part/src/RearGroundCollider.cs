/*
 * When an object named AmmoControl enters this trigger, plays an explosion sound, asks
 * constructorObject to shake, hides the renderer on that object's parent and emits 15 smoke
 * particles. isExploded makes further hits do nothing for 0.5 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class RearGroundCollider : MonoBehaviour
{
	public bool isExploded;

	public AudioClip explosionSound;

	public ParticleEmitter explosionSmoke;

	public GameObject constructorObject;

	public virtual IEnumerator OnTriggerEnter(Collider other)
	{
		Debug.Log(other.gameObject.name + " Collision ");
		if (other.gameObject.name == "AmmoControl" && !isExploded)
		{
			isExploded = true;
			constructorObject.SendMessage("EnableShake", SendMessageOptions.DontRequireReceiver);
			audio.PlayOneShot(explosionSound);
			other.gameObject.transform.parent.renderer.enabled = false;
			explosionSmoke.Emit(15);
			yield return new WaitForSeconds(0.5f);
			isExploded = false;
		}
	}
}
