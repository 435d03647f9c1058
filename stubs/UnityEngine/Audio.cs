// Stand-in for the game engine's audio (UnityEngine.Audio), not the engine itself: no sound
// device, a played clip is written to standard output while the listener's volume is above 0.
using System;

namespace UnityEngine.Audio
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            if (AudioListener.volume > 0)
            {
                Console.WriteLine("sound: " + clip.name);
            }
        }
    }
}
