/*
 * An empty component: its only method, Main, has no body.
 */
using System;
using UnityEngine;


[Serializable]
public class BattleBatCameraControl : MonoBehaviour
{
    public virtual void Main()
    {
    }
}
