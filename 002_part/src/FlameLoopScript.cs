/*
 * Animates a flame by stepping through an 8-by-4 sprite sheet each physics step and fading the
 * tint alpha with coroutines.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class FlameLoopScript : MonoBehaviour
{
	public virtual void FixedUpdate()
	{
		indexU %= 8;
		renderer.material.SetTextureOffset("_MainTex", new Vector2(indexU * 0.125f, indexV * -0.25f));
		// Rows 0–2 show all 8 cells and row 3 shows only cells 0–2 before the reset below, so one
		// loop takes 27 steps.
		if (indexU == 7)
			indexV = indexV % 4 + 1;
		indexU++;
		if (indexU == 3 && indexV == 3)
		{
			indexU = 0;
			indexV = 0;
		}
	}

	public virtual IEnumerator FadeIn()
	{
		float i = 0;
		while (i < 0.5f)
		{
			renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, i));
			yield return new WaitForSeconds(0.016f);
			i += 0.02f;
		}
	}

	public virtual IEnumerator FadeOut()
	{
		float i = 0.5f;
		while (i > 0)
		{
			renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, i));
			yield return new WaitForSeconds(0.016f);
			i -= 0.02f;
		}

		// Alpha is set to exactly 0 because steps of 0.02 down from 0.5 need not land on zero.
		renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0));
		gameObject.active = false;
	}

	public virtual void Main()
	{
	}

	public int indexU = 0;
	public int indexV = 0;
}
