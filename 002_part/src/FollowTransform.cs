/*
 * Each frame, moves this object onto the target's position, and also copies the target's forward
 * direction when faceForward is set. Start caches this object's transform before Update uses it.
 */
using System;
using UnityEngine;

[Serializable]
public class FollowTransform : MonoBehaviour
{
    public Transform targetTransform;
    private Transform thisTransform;
    public bool faceForward;
    public FollowTransform()
    {
    }
    
    public void Start()
    {
        this.thisTransform = ((Component) this).transform;
    }
    
    public void Update()
    {
        this.thisTransform.position = this.targetTransform.position;
        if (!this.faceForward)
            return;
        this.thisTransform.forward = this.targetTransform.forward;
    }
}
