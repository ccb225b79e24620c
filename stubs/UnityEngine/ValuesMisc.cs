// Stand-in for the Unity engine's Random, Hash128, LayerMask, AnimationCurve, Keyframe and UnityException (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    // Seeded with a fixed value at start so that runs repeat; InitState reseeds.
    public static class Random
    {
        /// <summary>
        /// The generator starts from seed 0 on every run. Unity instead seeds it differently on
        /// each start, so here the same sequence repeats until InitState is called.
        /// </summary>
        static System.Random s_Rng = new System.Random(0);

        public static void InitState(int seed) { s_Rng = new System.Random(seed); }

        public static float value { get { return (float)s_Rng.NextDouble(); } }

        // [min, max] for floats.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // [min, max) for ints; min when they are equal, (max, min] when max is below min.
        public static int Range(int min, int max)
        {
            if (max > min)
                return (int)(min + s_Rng.NextInt64((long)max - min));
            if (max < min)
                return (int)(min - s_Rng.NextInt64((long)min - max));
            return min;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double r = Math.Sqrt(s_Rng.NextDouble());
                double angle = s_Rng.NextDouble() * 2.0 * Math.PI;
                return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
            }
        }
    }

    [Serializable]
    public struct Hash128 : IEquatable<Hash128>, IComparable<Hash128>
    {
        uint m_u32_0;
        uint m_u32_1;
        uint m_u32_2;
        uint m_u32_3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
        {
            m_u32_0 = u32_0;
            m_u32_1 = u32_1;
            m_u32_2 = u32_2;
            m_u32_3 = u32_3;
        }

        public bool isValid { get { return (m_u32_0 | m_u32_1 | m_u32_2 | m_u32_3) != 0; } }

        uint Word(int i)
        {
            switch (i)
            {
                case 0: return m_u32_0;
                case 1: return m_u32_1;
                case 2: return m_u32_2;
                default: return m_u32_3;
            }
        }

        // 32 lowercase hex digits: the 16 bytes in memory order (each word little-endian).
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(32);
            for (int i = 0; i < 16; i++)
                sb.Append(((Word(i / 4) >> (8 * (i % 4))) & 0xff).ToString("x2", CultureInfo.InvariantCulture));
            return sb.ToString();
        }

        // Reads up to 32 hex digits as ToString writes them; missing digits are zero.
        public static Hash128 Parse(string hashString)
        {
            uint[] words = new uint[4];
            if (hashString != null)
            {
                int n = Math.Min(hashString.Length, 32) / 2;
                for (int i = 0; i < n; i++)
                {
                    int hi = HexValue(hashString[2 * i]);
                    int lo = HexValue(hashString[2 * i + 1]);
                    words[i / 4] |= (uint)((hi << 4) | lo) << (8 * (i % 4));
                }
            }
            return new Hash128(words[0], words[1], words[2], words[3]);
        }

        static int HexValue(char c)
        {
            if (c >= '0' && c <= '9')
                return c - '0';
            if (c >= 'a' && c <= 'f')
                return c - 'a' + 10;
            if (c >= 'A' && c <= 'F')
                return c - 'A' + 10;
            return 0;
        }

        public int CompareTo(Hash128 other)
        {
            for (int i = 3; i >= 0; i--)
            {
                int c = Word(i).CompareTo(other.Word(i));
                if (c != 0)
                    return c;
            }
            return 0;
        }

        public bool Equals(Hash128 other)
        {
            return m_u32_0 == other.m_u32_0 && m_u32_1 == other.m_u32_1 && m_u32_2 == other.m_u32_2 && m_u32_3 == other.m_u32_3;
        }

        public override bool Equals(object obj) { return obj is Hash128 && Equals((Hash128)obj); }
        public override int GetHashCode() { return (int)(m_u32_0 ^ m_u32_1 ^ m_u32_2 ^ m_u32_3); }
        public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
        public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
        public static bool operator <(Hash128 a, Hash128 b) { return a.CompareTo(b) < 0; }
        public static bool operator >(Hash128 a, Hash128 b) { return a.CompareTo(b) > 0; }
    }

    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        // Unity's built-in layers, plus the user layer the game names (CaptureImage, for photo capture).
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "CaptureImage" };

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m = new LayerMask(); m.m_Mask = intVal; return m; }

        /// <summary>
        /// Only the fixed table above resolves here, so only layers 0, 1, 2, 4, 5 and 8 are found.
        /// In Unity, any layer named in the project's settings resolves. A null or unknown name
        /// gives -1 in both.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_Names.Length; i++)
                if (s_Names[i] != null && s_Names[i] == layerName)
                    return i;
            return -1;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        float m_Time;
        float m_Value;
        float m_InTangent;
        float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }

    // Keys are kept sorted by time. Evaluate is a cubic Hermite between neighbouring keys with
    // their tangents, and holds the first and last values outside the keys' range.
    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
                m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length { get { return m_Keys.Count; } }

        public Keyframe this[int index] { get { return m_Keys[index]; } }

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

        public int AddKey(Keyframe key)
        {
            for (int i = 0; i < m_Keys.Count; i++)
            {
                if (m_Keys[i].time == key.time)
                    return -1;
                if (m_Keys[i].time > key.time)
                {
                    m_Keys.Insert(i, key);
                    return i;
                }
            }
            m_Keys.Add(key);
            return m_Keys.Count - 1;
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0)
                return 0f;
            if (n == 1 || time <= m_Keys[0].time)
                return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time)
                return m_Keys[n - 1].value;

            int i = 1;
            while (m_Keys[i].time < time)
                i++;
            Keyframe k0 = m_Keys[i - 1];
            Keyframe k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
                return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
                return k0.value;

            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * m0 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * m1;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
    }

    public class UnityException : Exception
    {
        public UnityException() : base("A Unity Runtime error occurred!") { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }
}
