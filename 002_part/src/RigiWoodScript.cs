/*
 * Breakable wooden piece: each projectile trigger counts a hit, and once hitsBeforeBreak is
 * reached the piece, or its parent when isMultiPiece is set, gets a non-kinematic Rigidbody with a
 * random push and spin. On the first break, pieces with needsConnectionArray send DisconnectPiece
 * to every connected object. There, matching connectionStatus entries are cleared and, unless
 * hasSideConnection is set, a piece left with exactly one live connection is reparented under it.
 */
using System;
using UnityEngine;

[Serializable]
public class RigiWoodScript : MonoBehaviour
{
    public bool isMultiPiece;
    public int hitsBeforeBreak;
    public int hitsOccurred;
    public float torqueMultiplier;
    public float explosiveMultiplier;
    public bool needsConnectionArray;
    public bool hasSideConnection;
    public Transform[] connectionArray;
    /// <summary>
    /// Parallel to connectionArray by index, and DisconnectPiece assumes it is at least as long.
    /// </summary>
    public bool[] connectionStatus;
    public bool hasBrokenAway;
    public bool hasLoneConnection;
    public RigiWoodScript()
    {
        this.hitsBeforeBreak = 5;
        this.torqueMultiplier = 1f;
        this.explosiveMultiplier = 1f;
    }
    
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Projectile")
            return;
        ++this.hitsOccurred;
        // Every hit from the limit onward applies force again; with a limit of 5, the fifth and
        // each later hit all push.
        if (this.hitsOccurred < this.hitsBeforeBreak)
            return;
        // hasBrokenAway makes the disconnect messages go out only once.
        if (!this.hasBrokenAway & this.needsConnectionArray)
        {
            this.hasBrokenAway = true;
            int index = 0;
            Transform[] connections = this.connectionArray;
            for (int length = connections.Length; index < length; ++index)
                connections[index].gameObject.SendMessage("DisconnectPiece", transform, SendMessageOptions.DontRequireReceiver);
        }
        Rigidbody rigidbody = null;
        if (!this.isMultiPiece)
        {
            rigidbody = (Rigidbody) gameObject.GetComponent(typeof (Rigidbody));
            if (!rigidbody)
                rigidbody = (Rigidbody) gameObject.AddComponent(typeof (Rigidbody));
        }
        else
        {
            rigidbody = (Rigidbody) transform.parent.GetComponent(typeof (Rigidbody));
            if (!rigidbody)
                rigidbody = (Rigidbody) gameObject.transform.parent.gameObject.AddComponent(typeof (Rigidbody));
        }
        // Gives a world-X push from -10 to 54 times explosiveMultiplier, so some breaks push the
        // other way.
        float pushFactor = UnityEngine.Random.Range(-1f, 5.4f);
        float torqueX = UnityEngine.Random.Range(-30f, 30f);
        // One random value drives both the Y and Z torque.
        float torqueYZ = UnityEngine.Random.Range(-15f, 15f);
        rigidbody.isKinematic = false;
        rigidbody.detectCollisions = true;
        rigidbody.AddForce(10f * pushFactor * this.explosiveMultiplier, 0f, 0f);
        rigidbody.AddRelativeTorque(torqueX * this.torqueMultiplier, torqueYZ * this.torqueMultiplier, torqueYZ * this.torqueMultiplier);
    }
    public void DisconnectPiece(Transform disconnectThisTransform)
    {
        int statusIndex = 0;
        int index = 0;
        Transform[] connections = this.connectionArray;
        for (int length = connections.Length; index < length; ++index)
        {
            // Matching is by name, so every connection sharing the sender's name is cleared.
            if (connections[index].name == disconnectThisTransform.name)
                this.connectionStatus[statusIndex] = false;
            ++statusIndex;
        }
        if (this.hasSideConnection)
            return;
        statusIndex = 0;
        int loneIndex = 0;
        int connectedCount = 0;
        int checkIndex = 0;
        bool[] statuses = this.connectionStatus;
        for (int length = statuses.Length; checkIndex < length; ++checkIndex)
        {
            if (statuses[checkIndex])
            {
                ++connectedCount;
                loneIndex = statusIndex;
            }
            ++statusIndex;
        }
        // Reparents only when exactly one status is still true; loneIndex then holds that
        // connection's index.
        if (connectedCount != 1)
            return;
        this.hasLoneConnection = true;
        transform.parent = this.connectionArray[loneIndex];
    }
}
