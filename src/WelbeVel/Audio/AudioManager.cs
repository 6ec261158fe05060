using UnityEngine;

namespace WelbeVel.Audio
{
    /// <summary>
    /// Plays the game's sound effects through its AudioSource.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class AudioManager : Singleton<AudioManager>
    {
        public void PlayOneShot(AudioClip clip)
        {
            GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }
}
