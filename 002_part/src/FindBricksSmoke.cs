/*
 * Releases a brick entering this trigger, if its parent is named RigiBricks, by making its
 * rigidbody dynamic and giving it a random sideways push and spin.
 */
using UnityEngine;
using System;

[System.Serializable]
public class FindBricksSmoke : MonoBehaviour {
	public void OnTriggerEnter(Collider other)  
	{
		GameObject other2 = other.gameObject;
		if (other2.transform.parent != null && other2.transform.parent.name == "RigiBricks"){
			Rigidbody rigi = other2.rigidbody;
			float randomZposBricks = UnityEngine.Random.Range(-0.05f, 0.4f);
			// Integer arguments pick the int overload, so this is a whole number from -3 to 2.
			float forceXfactorForBrick = UnityEngine.Random.Range(-3, 3);
			float forceYfactorForBrick = UnityEngine.Random.Range(-1.5f, 1.5f);
			rigi.isKinematic = false;
			rigi.detectCollisions = true;
			rigi.AddForce(10*randomZposBricks,0,0);
			rigi.AddRelativeTorque(forceXfactorForBrick,forceYfactorForBrick ,forceYfactorForBrick);
		}
	}
}
