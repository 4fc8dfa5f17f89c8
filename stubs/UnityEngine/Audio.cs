// Stand-in for Unity's engine: sound (AudioClip holding samples, AudioSource playing in simulated time).
using System;

namespace UnityEngine
{
    public enum AudioDataLoadState { Loaded }

    public sealed class AudioClip : Object
    {
        float[] data = new float[0];

        AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        int frequency;
        public float length => (float)samples / frequency;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;

        /// <summary>A silent clip of lengthSamples per channel; SetData fills it.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        /// <summary>Interleaved samples, from sample offsetSamples on.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Copy(this.data, offsetSamples * channels, data, 0, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }
    }

    /// <summary>While playing, time advances with the frames' unscaled time; at the clip's end it stops and goes back to 0.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        /// <summary>The last clip PlayOneShot was given.</summary>
        public AudioClip lastOneShot { get; private set; }

        public void Play() => isPlaying = clip;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;

        internal override void EngineUpdate()
        {
            if (!isPlaying || !clip) return;
            time += Time.unscaledDeltaTime;
            if (time >= clip.length) { isPlaying = false; time = 0; }
        }
    }
}
