/*
 * Destroys the missileTarget object when a collider named Ground enters this object's trigger.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;


[System.Serializable]
public class MissileTargetDestroy : MonoBehaviour
{
	public GameObject missileTarget;
	
	public virtual  void Update()
	{
	}
	
	public virtual  void OnTriggerEnter( Collider other )
	{
		GameObject brick = other.gameObject;
		string brickParentName  =  brick.transform.parent != null ? brick.transform.parent.name : null;
		if( brick.name == "Ground")
			Destroy( missileTarget );
	}
	
}
