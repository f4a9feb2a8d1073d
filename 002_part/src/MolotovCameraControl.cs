/*
 * Adds no behaviour: its only method, Main, is empty.
 */
using UnityEngine;

[System.Serializable]
public class MolotovCameraControl : MonoBehaviour
{
	public virtual void Main()
	{
	}
	
}
