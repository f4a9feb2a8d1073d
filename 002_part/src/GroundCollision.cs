/*
 * Logs any collision, saves the other object's position at impact, waits explodeIn seconds, then
 * sends Explode with that saved position to constructorObject.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GroundCollision : MonoBehaviour
{
	public GameObject constructorObject;
	public float explodeIn;
	
	public virtual IEnumerator OnCollisionEnter( Collision other )
	{
		Debug.Log( ( "CollisionWith " + other.gameObject.name ) );
		Vector3 contactPosition = other.transform.position;
		yield return new WaitForSeconds( explodeIn );
		Debug.Log( "Collision Explosion" );
		constructorObject.SendMessage( "Explode", contactPosition, SendMessageOptions.DontRequireReceiver );
	}
	
	public virtual void Main()
	{
	}
	
}
