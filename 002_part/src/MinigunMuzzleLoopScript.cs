/*
 * Animates a looping muzzle flash by stepping the material's texture offset through an
 * eight-column sprite grid once per physics update.
 */
using System;
using UnityEngine;

[Serializable]
public class MinigunMuzzleLoopScript : MonoBehaviour
{
	public int indexU;

	public int indexV;

	public void FixedUpdate()
	{
		indexU %= 8;
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2((float)indexU * 0.125f, (float)indexV * -0.125f));
		if (indexU == 7)
		{
			indexV = indexV % 2 + 1;
		}
		indexU++;
		// Resets after all eight frames of row 0 and the first four of row 1, giving a
		// twelve-frame loop.
		if (indexU == 4 && indexV == 1)
		{
			indexU = 0;
			indexV = 0;
		}
	}

	public void Main()
	{
	}
}
