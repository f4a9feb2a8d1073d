using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

[System.Serializable]
public class PlaySoundOnCollision : MonoBehaviour
{
    // sound to play
    public AudioClip soundToPlay;
    // Flag for if we've played yet
    public bool hasPlayed;
    // Flag for what object puts off the trigger
    public string[] collisionColliderNames;
    // Seconds between plays of the sound
    public float timeBetweenPlays = 0.5f;

    /// <summary>
    /// An empty names array means the sound never plays.
    /// </summary>
    public virtual void OnCollisionEnter(Collision thisCollision)
    {
        // if this is the correct object and we havnt played the sound recently, play it
        for(int i = 0, var = collisionColliderNames.Length; (i < var); i++)
        {
            // The flag is set inside the loop, so a name listed twice still plays only once per
            // hit.
            if (thisCollision.gameObject.name == collisionColliderNames[i] && 
                 hasPlayed != true)
            {
                // Flag that the sound has been played
                hasPlayed = true;

                // Play the sound
                StartCoroutine(SoundTimer());

                audio.PlayOneShot(soundToPlay);
            }
        }
    }

    /// <summary>
    /// The sound stays blocked for timeBetweenPlays seconds, e.g. 0.5 s after a hit.
    /// </summary>
    public virtual IEnumerator SoundTimer()
    {
        yield return (new WaitForSeconds(timeBetweenPlays));

        hasPlayed = false;
    }
}
