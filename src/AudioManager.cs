using UnityEngine.Audio;
using UnityEngine;

/* AudioManager holds the audio clips and the methods necessary for playing
 * them as sound effects. */
public class AudioManager : MonoBehaviour
{
    private AudioSource audioSource;
    public AudioClip MovementSound;
    public AudioClip MergingSound;
    public AudioClip ZapSound;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Any number other than 0, 1 or 2 leaves the previous clip assigned, so it replays the last
    /// sound.
    /// </summary>
    public void PlaySound(int soundNumber)
    {
        /* Which sound gets played corresponds to an integer value:
        *  0 = Movement; 1 = Merging; 2 = Zap*/
        switch(soundNumber)
        {
            case 0:
                audioSource.clip = MovementSound;
                break;
            case 1:
                audioSource.clip = MergingSound;
                break;
            case 2:
                audioSource.clip = ZapSound;
                break;
        }

        // Afterwards, the sound is played at the audio source.
        audioSource.Play();
    }
}
