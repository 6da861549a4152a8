// Stand-in for the Unity engine: audio clips and sources; a played clip prints its name.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public sealed class AudioSource : Behaviour
    {
        float _volume = 1f;
        bool playing;

        public AudioClip clip { get; set; }
        /// <summary>Clamped to 0..1.</summary>
        public float volume { get => _volume; set => _volume = Math.Clamp(value, 0f, 1f); }
        /// <summary>From Play until Stop: the placeholder clips have no length.</summary>
        public bool isPlaying => playing;

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            Console.WriteLine("sound: " + clip.name);
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) Console.WriteLine("sound: " + clip.name);
        }
    }
}
