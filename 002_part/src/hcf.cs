/*
 * Destroys its game object liveFor seconds after each enable, using a coroutine started in
 * OnEnable.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class hcf : MonoBehaviour {
public float liveFor = 3;
	public void OnEnable ()
	{
		StartCoroutine_Auto(DestroyIn(liveFor));
	}
	
	public IEnumerator DestroyIn (float dieIn)
	{
		yield return new WaitForSeconds(dieIn);
		Destroy(gameObject);
	}
	
}
