// The engine stand-in's own host API (UnityEngine), written for this project; Unity has no such class.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// What the host (start/ and tests) uses to drive the engine stand-in: load a scene, run frames.
    /// Every frame advances the simulated clock by exactly 1/30 s.
    public static class PlayerLoopHost
    {
        static string s_persistentDataPath;

        /// One frame: scene load if asked, Start for new scripts, FixedUpdate, Update, Invokes,
        /// coroutines, LateUpdate, end-of-frame coroutines, then pending destruction.
        public static void Step() { PlayerLoop.Step(); }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) PlayerLoop.Step();
        }

        /// Runs frames until the condition holds (checked before each frame); false if maxFrames ran out.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                PlayerLoop.Step();
            }
            return condition();
        }

        /// Makes sceneName the active scene: the current scene's objects are destroyed (those marked
        /// DontDestroyOnLoad stay), then build runs to create the new ones. The builder is kept, so a
        /// later SceneManager.LoadScene(sceneName) from the game builds it again.
        public static void LoadScene(string sceneName, Action build)
        {
            PlayerLoop.ClaimMainThread();
            Scenes.Load(sceneName, build);
        }

        /// The folder Application.persistentDataPath names: set by the host, else "persistent/" under
        /// the current folder. Created when read.
        public static string PersistentDataPath
        {
            get
            {
                string p = s_persistentDataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                Directory.CreateDirectory(p);
                return p;
            }
            set { s_persistentDataPath = value; }
        }

        /// Sends OnApplicationQuit to the scripts of active objects.
        public static void Quit()
        {
            PlayerLoop.Broadcast(m => m.OnApplicationQuit, null);
        }

        /// Sends OnApplicationPause(paused) to the scripts of active objects.
        public static void Pause(bool paused)
        {
            PlayerLoop.Broadcast(m => m.OnApplicationPause, new object[] { paused });
        }

        /// The root objects of the scene (DontDestroyOnLoad ones included), in order.
        public static IEnumerable<GameObject> RootObjects() { return PlayerLoop.Roots(); }
    }
}
