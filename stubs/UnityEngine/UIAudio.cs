// Stand-in for the Unity engine's AudioSource (UnityEngine), written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    /// Plays a clip in simulated time: nothing is heard; a clip plays for its length (a looping
    /// one until stopped).
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;
        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;
        [NonSerialized] float m_StartTime;
        [NonSerialized] float m_PausedAt;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }

        public float volume { get { return m_Volume; } set { m_Volume = value < 0f ? 0f : value > 1f ? 1f : value; } }

        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || m_Clip == null) return false;
                // Elapsed time is read from Time.time, which this stub scales by timeScale, so a
                // slowed or paused game clock stretches or freezes a clip here, while Unity's
                // audio playback is not affected by timeScale.
                return m_Loop || Time.time - m_StartTime < m_Clip.length;
            }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (m_Clip == null) return;
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.time + delay;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_Paused = true;
            m_PausedAt = Time.time;
        }

        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            m_StartTime += Time.time - m_PausedAt;
        }
    }
}
