/*
 * Destroys its GameObject after a delay chosen at Start. With specificLife set, it lives for
 * liveFor seconds; otherwise it lives one second plus extendedDeath. DieNow destroys it at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DestroyMe : MonoBehaviour
{
	public float extendedDeath;
	public bool specificLife;
	public float liveFor;

	public virtual void Start()
	{
		if (!specificLife)
			StartCoroutine(DieSoon());
		else
			StartCoroutine(DieIn(liveFor));
	}

	public virtual IEnumerator DieSoon()
	{
		yield return new WaitForSeconds(1);
		// The one-second wait has already passed, so an extendedDeath of 0.5 gives a 1.5-second
		// life.
		yield return new WaitForSeconds(extendedDeath);
		Destroy(gameObject);
	}

	public virtual void DieNow()
	{
		Destroy(gameObject);
	}

	public virtual IEnumerator DieIn(float liveForThisAmount)
	{
		yield return new WaitForSeconds(liveForThisAmount);
		Destroy(gameObject);
	}
}
