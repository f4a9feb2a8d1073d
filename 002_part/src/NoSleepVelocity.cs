/*
 * Sets this object's rigidbody sleep velocity to zero when it starts.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class NoSleepVelocity : MonoBehaviour
{
	public virtual void Start()
	{
		rigidbody.sleepVelocity = 0f;
	}

	public virtual void Main()
	{
	}
}
