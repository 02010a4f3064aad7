// Stand-in for the Unity engine: audio sources, clips, the listener, the mixer and particle systems (state only, no output).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1;
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        /// <summary>
        /// Nothing plays and time never advances, so isPlaying stays true after a clip would have
        /// ended, unlike Unity.
        /// </summary>
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        public void Play() { isPlaying = true; time = 0; }
        public void Stop() { isPlaying = false; time = 0; }
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => isPlaying = true;
        public void PlayOneShot(AudioClip clip, float volumeScale) => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        bool emit = true;
        float rate = 10;
        public bool isPlaying { get; private set; }
        public float playbackSpeed { get; set; } = 1;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emit; set => ps.emit = value; }
            public MinMaxCurve rate { get => ps.rate; set => ps.rate = value.constantMax; }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { constantMax = constant; }
            public float constantMax { get; set; }
            public float constant { get => constantMax; set => constantMax = value; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted and true returned, while Unity returns false for a parameter the
        /// mixer doesn't expose.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
