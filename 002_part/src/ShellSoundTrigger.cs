/*
 * Plays shellSound once, on the first collision with an object named "GroundCollider". The
 * soundPlayed flag blocks later impacts.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ShellSoundTrigger : MonoBehaviour
{
    public AudioClip shellSound;

    public bool soundPlayed;

    public virtual void OnCollisionEnter(Collision other)
    {
        var hitObject = other.gameObject;
        // Other colliders are ignored and never set the flag.
        if (hitObject.name == "GroundCollider" && !soundPlayed) {
            soundPlayed = true;
            GetComponent<AudioSource>().PlayOneShot(shellSound);
        }
    }

    public virtual void Main()
    {
    }
}
