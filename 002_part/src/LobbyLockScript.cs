/*
 * Shared flag blocking lobby button clicks while true; cleared on Start.
 */
using UnityEngine;

[System.Serializable]
public class LobbyLockScript : MonoBehaviour {
	public bool delayLobbyLock;
	public LobbyLockScript() {}
	public virtual void  Start (){

		delayLobbyLock = false;
	}

	public virtual void  Main (){}
}
