// Stand-in for the Unity engine's Time (UnityEngine), written for this project; not Unity's code.
namespace UnityEngine
{
    /// Simulated clock: every frame of the player loop advances it by exactly 1/30 s (scaled by
    /// timeScale for the game clock), so runs never sleep and repeat exactly.
    public sealed class Time
    {
        public const double FrameStep = 1.0 / 30.0;

        internal static double s_time, s_realtime;
        internal static double s_deltaTime, s_unscaledDeltaTime;
        internal static int s_frameCount;
        static float s_timeScale = 1f;
        static float s_fixedDeltaTime = (float)FrameStep;

        Time() { }

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return (float)s_deltaTime; } }
        public static float smoothDeltaTime { get { return (float)s_deltaTime; } }
        public static float unscaledDeltaTime { get { return (float)s_unscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_realtime; } }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0 ? 0 : value; }
        }

        public static float fixedDeltaTime
        {
            get { return s_fixedDeltaTime; }
            set { s_fixedDeltaTime = value; }
        }

        internal static void Advance()
        {
            s_frameCount++;
            s_unscaledDeltaTime = FrameStep;
            s_deltaTime = FrameStep * s_timeScale;
            s_realtime += FrameStep;
            s_time += s_deltaTime;
        }
    }
}
