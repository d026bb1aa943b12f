// Stand-in for Unity's AudioClip, AudioSource and AudioMixer (UnityEngine is not on this machine): nothing is heard, plays are logged.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        // Stand-in's own log for the host's `state` command: clip names in play order.
        public static List<string> played = new List<string>();

        public AudioClip clip;
        public float volume = 1f, pitch = 1f, panStereo;

        public void Play()
        {
            if (clip != null)
                played.Add(clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
                played.Add(oneShot.name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        // What SetFloat was told, by exposed parameter name (stand-in's own, readable).
        public Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }
    }
}
