// Stand-in for the Unity engine's legacy Animation and the Animator (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    /// Legacy animation player. Its clips come from the prefab ("clip": a clip path, "animations":
    /// [clip paths]) or AddClip; a clip is found by its name (for a clip loaded from Resources, the
    /// last part of its path). Playing draws nothing: the clip counts as playing for its length in
    /// simulated time. A name with no clip plays nothing.
    [DisallowMultipleComponent]
    public sealed class Animation : Behaviour
    {
        [SerializeField] AnimationClip m_Animation;
        [SerializeField] List<AnimationClip> m_Animations = new List<AnimationClip>();
        [NonSerialized] string m_Playing;
        [NonSerialized] float m_StartTime;

        /// The default clip.
        public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }

        public bool isPlaying { get { return m_Playing != null && IsPlaying(m_Playing); } }

        /// Plays the default clip.
        public bool Play(PlayMode mode) { return m_Animation != null && Play(ClipName(m_Animation), mode); }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            if (GetClip(animation) == null) return false;
            m_Playing = animation;
            m_StartTime = Time.time;
            return true;
        }

        public bool IsPlaying(string name)
        {
            if (m_Playing != name) return false;
            AnimationClip c = GetClip(name);
            return c != null && Time.time - m_StartTime < c.length;
        }

        public void Stop() { m_Playing = null; }

        public AnimationClip GetClip(string name)
        {
            if (name == null) return null;
            foreach (AnimationClip c in Clips())
                if (ClipName(c) == name) return c;
            return null;
        }

        public int GetClipCount() { return Clips().Count; }

        /// Adds the clip under `newName` (a renamed copy when its name differs).
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            AnimationClip named = clip;
            if (ClipName(clip) != newName)
            {
                named = Instantiate(clip);
                named.name = newName;
            }
            m_Animations.Add(named);
        }

        List<AnimationClip> Clips()
        {
            List<AnimationClip> list = new List<AnimationClip>();
            if (m_Animation != null) list.Add(m_Animation);
            foreach (AnimationClip c in m_Animations)
                if (c != null && !list.Contains(c)) list.Add(c);
            return list;
        }

        static string ClipName(AnimationClip c)
        {
            string n = c.name ?? "";
            int slash = n.LastIndexOf('/');
            return slash < 0 ? n : n.Substring(slash + 1);
        }
    }

    /// Mecanim animator: the state asked for is kept; nothing is animated.
    public class Animator : Behaviour
    {
        [NonSerialized] string m_State;

        public void Play(string stateName) { m_State = stateName; }
    }
}
