/*
 * Logs when a collision with this object begins and when it ends.
 */
using UnityEngine;

[System.Serializable]
public class MatchHeadScript : MonoBehaviour
{
	public virtual void OnCollisionEnter()
	{
		Debug.Log( "TOUCHED" );
	}
	
	public virtual void OnCollisionExit()
	{
		Debug.Log( "StoppedTOUCHING" );
	}
	
	public virtual void Main()
	{
	}
	
}
