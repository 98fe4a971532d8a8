// Stand-in for Unity's audio types: clips, sources and the mixer with its exposed float parameters.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }

        public bool UnloadAudioData()
        {
            return true;
        }
    }

    /// <summary>The audio clock is game time here, as for AudioSource.</summary>
    public static class AudioSettings
    {
        public static double dspTime { get { return Time.time; } }
    }

    /// <summary>
    /// Plays nothing aloud: it keeps its settings and plays its clip in game time (Time.time), so isPlaying
    /// turns false once the clip's length has passed, unless it loops. SetScheduledEndTime takes Time.time as
    /// the audio clock.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public AudioMixerGroup outputAudioMixerGroup;
        [System.NonSerialized] private bool playing;
        [System.NonSerialized] private float startTime;
        [System.NonSerialized] private double scheduledEndTime = double.MaxValue;

        public bool isPlaying
        {
            get
            {
                float now = Time.time;
                return playing && clip != null && now < scheduledEndTime
                    && (loop || (now - startTime) * Mathf.Abs(pitch) < clip.length);
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            playing = true;
            startTime = Time.time + delay;
            scheduledEndTime = double.MaxValue;
        }

        public void SetScheduledEndTime(double time)
        {
            scheduledEndTime = time;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}
