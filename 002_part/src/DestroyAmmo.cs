using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Triggers only on exact names; Unity appends "(Clone)" to instantiated copies, so only spawned
/// ammo matches, not the prefab itself.
/// </summary>
[System.Serializable]
public class DestroyAmmo : MonoBehaviour
{
    // The object running the constructor / load ammo
    public GameObject constructorObject;

    public virtual void OnTriggerEnter(Collider other)
    {
        // Get the object we collide with
        string colliderString = other.gameObject.name;

        switch (colliderString)
        {
            // If ball object that has been fired, delete it
            // and reload constructor with some more ammo
            case("Ball(Clone)"):
                Destroy(other.gameObject);
                // DontRequireReceiver means nothing happens, and no error is raised, if no
                // component on constructorObject has LoadAmmo.
                constructorObject.SendMessage("LoadAmmo", "balls", 
                                               SendMessageOptions.DontRequireReceiver);
                break;

            case("BigBall(Clone)"):
                Destroy(other.gameObject);
                constructorObject.SendMessage("LoadAmmo", "bigBalls", 
                                               SendMessageOptions.DontRequireReceiver);
                break;

            case("Nail1(Clone)"):
                Destroy(other.gameObject);
                constructorObject.SendMessage("LoadAmmo", "nails", 
                                               SendMessageOptions.DontRequireReceiver);
                break;

            // Both nail variants refill the same "nails" ammo type.
            case("Nail2(Clone)"):
                Destroy(other.gameObject);
                constructorObject.SendMessage("LoadAmmo", "nails", 
                                               SendMessageOptions.DontRequireReceiver);
                break;
        }
    }
}
