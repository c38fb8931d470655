// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener) and Resources.Load. The sound
// device is this: each sound played prints "[audio] <clip> volume <source volume x listener volume>".
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        private float sourceVolume = 1;
        private double playingUntil;
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;

        public float volume { get => sourceVolume; set => sourceVolume = Mathf.Clamp01(value); }
        public bool isPlaying => isActiveAndEnabled && Engine.now < playingUntil;

        public void Play()
        {
            if (!clip || !isActiveAndEnabled) return;
            playingUntil = loop ? double.MaxValue : Engine.now + clip.length;
            Sound(clip);
        }

        public void Stop() { playingUntil = 0; }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot && isActiveAndEnabled) Sound(oneShot);
        }

        private void Sound(AudioClip played) =>
            Console.WriteLine("[audio] " + played.name + " volume " + (volume * AudioListener.volume).ToString("0.###", CultureInfo.InvariantCulture));
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.wav beside the program; null when there is no such file.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (typeof(T) != typeof(AudioClip) || !File.Exists(file)) return null;
            var wav = File.ReadAllBytes(file);
            // Canonical header: byte rate at 28, data size at 40.
            var clip = new AudioClip { name = Path.GetFileName(path), length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28) };
            return clip as T;
        }
    }
}
