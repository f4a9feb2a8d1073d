/*
 * Declares an empty serializable component; attaching it adds no behaviour.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class BombCameraControl : MonoBehaviour
{
}
