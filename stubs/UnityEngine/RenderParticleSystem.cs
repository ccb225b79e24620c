// Stand-in for the Unity engine's ParticleSystem (UnityEngine), written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    /// A particle effect: its settings and whether it plays are kept; no particle exists.
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }

            public float constant;
        }

        /// The main settings of a particle system, as the legacy properties give them.
        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public float duration { get { return m_System.m_Duration; } }

            public MinMaxCurve startDelay { get { return new MinMaxCurve(m_System.m_StartDelay); } }
        }

        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Looping = true;
        [SerializeField] float m_StartDelay;
        [SerializeField] float m_StartLifetime = 5f;
        [SerializeField] float m_EmissionRate = 10f;
        [SerializeField] bool m_EmissionEnabled = true;
        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;

        public MainModule main { get { return new MainModule(this); } }

        public float duration { get { return m_Duration; } }

        public bool loop { get { return m_Looping; } set { m_Looping = value; } }

        public float startDelay { get { return m_StartDelay; } set { m_StartDelay = value; } }

        public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }

        public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }

        public bool enableEmission { get { return m_EmissionEnabled; } set { m_EmissionEnabled = value; } }

        /// <summary>
        /// Only Stop clears the playing flag. In Unity, a system that does not loop stops by itself
        /// once its run ends, while here it reports playing until it is stopped.
        /// </summary>
        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p.m_Playing = true; p.m_Paused = false; }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p.m_Playing = false; p.m_Paused = false; }
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren)) if (p.m_Playing) p.m_Paused = true;
        }

        public void Clear() { Clear(true); }

        /// <summary>
        /// This does nothing; Unity's Clear removes live particles, but here there are none.
        /// </summary>
        public void Clear(bool withChildren) { }

        /// <summary>
        /// Unity's Emit creates that many particles at once; this stub creates none.
        /// </summary>
        public void Emit(int count) { }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
