/*
 * Scrolls the shell texture horizontally through fifteen frames, one per physics update, then
 * wraps to the first.
 */
using System;
using UnityEngine;

[Serializable]
public class MinigunShellsLoopScript : MonoBehaviour
{
	public int indexU;

	public void FixedUpdate()
	{
		indexU %= 15;
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2((float)indexU * 0.06125f, 0f));
		indexU++;
	}

	public void Main()
	{
	}
}
