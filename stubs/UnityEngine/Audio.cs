// Stand-in for the Unity engine: audio clips and sources; a played clip prints its name.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>Every clip lasts this many seconds.</summary>
        internal const float Length = 2f;
        internal AudioClip() { }
    }

    public sealed class AudioSource : Behaviour
    {
        float _volume = 1f, endTime;
        bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        /// <summary>Clamped to 0..1.</summary>
        public float volume { get => _volume; set => _volume = Math.Clamp(value, 0f, 1f); }
        /// <summary>Until Stop for a looping source, else for the clip's length.</summary>
        public bool isPlaying => playing && (loop || Time.time < endTime);

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            endTime = Time.time + AudioClip.Length;
            Console.WriteLine("sound: " + clip.name);
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) Console.WriteLine("sound: " + clip.name);
        }
    }
}
