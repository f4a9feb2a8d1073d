/*
 * Plays the shell sound once, on the first collision with the object named GroundCollider; later
 * hits are ignored because soundPlayed stays set.
 */
using UnityEngine;

public class ZIS3ShellSoundTrigger : MonoBehaviour
{
    public AudioClip shellSound;
    public bool soundPlayed;
    
    public virtual void OnCollisionEnter (Collision other)
    {      
        GameObject brick = other.gameObject;   
        
        if(brick.name == "GroundCollider" && !soundPlayed)
        {
            soundPlayed = true;
            audio.PlayOneShot(shellSound);
        }
    }
}
