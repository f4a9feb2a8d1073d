/*
 * Plays shellSound only on the first collision with an object named GroundCollider; soundPlayed
 * then keeps later collisions silent.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;


[System.Serializable]
public class ShellSoundTrigger21K : MonoBehaviour
{
	public AudioClip shellSound;
	public bool soundPlayed;
	
	public virtual  void OnCollisionEnter( Collision other )
	{
		GameObject brick = other.gameObject;
		if( brick.name == "GroundCollider" && !soundPlayed )
		{
			soundPlayed = true;
			audio.PlayOneShot( shellSound );
		}
	}
}
