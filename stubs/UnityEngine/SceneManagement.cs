// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    /// A loaded scene: the host names it and builds its objects (PlayerLoopHost.LoadScene).
    public struct Scene
    {
        internal int _handle;

        public string name { get { return Scenes.NameOf(_handle); } }
        public bool isLoaded { get { return _handle != 0 && _handle == Scenes.s_activeHandle; } }
        public bool IsValid() { return _handle != 0; }

        public GameObject[] GetRootGameObjects()
        {
            if (!isLoaded) return new GameObject[0];
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject g in PlayerLoop.Roots())
                if (!g._dontDestroyOnLoad) list.Add(g);
            return list.ToArray();
        }

        public override int GetHashCode() { return _handle; }
        public override bool Equals(object other) { return other is Scene s && s._handle == _handle; }
        public static bool operator ==(Scene a, Scene b) { return a._handle == b._handle; }
        public static bool operator !=(Scene a, Scene b) { return a._handle != b._handle; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { _handle = Scenes.s_activeHandle }; }

        /// Loads at the start of the next frame, as Unity does: the objects of the current scene are
        /// destroyed (DontDestroyOnLoad ones stay) and the host's builder for that name runs.
        public static void LoadScene(string sceneName) { Scenes.Request(sceneName, null); }

        public static void LoadScene(int sceneBuildIndex) { Scenes.Request(Scenes.NameAt(sceneBuildIndex), null); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            SceneLoadOperation op = new SceneLoadOperation();
            Scenes.Request(sceneName, op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(Scenes.NameAt(sceneBuildIndex)); }
    }
}

namespace UnityEngine
{
    internal sealed class SceneLoadOperation : AsyncOperation
    {
        internal void Finish() { Complete(); }
    }

    /// The scenes the host has named, the active one, and a load waiting for the next frame.
    internal static class Scenes
    {
        static readonly List<string> s_names = new List<string>();
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        internal static int s_activeHandle;
        static string s_pendingName;
        static readonly List<SceneLoadOperation> s_pendingOps = new List<SceneLoadOperation>();

        static int Register(string sceneName)
        {
            int i = s_names.IndexOf(sceneName);
            if (i < 0) { s_names.Add(sceneName); i = s_names.Count - 1; }
            return i + 1;
        }

        internal static string NameOf(int handle) { return handle > 0 && handle <= s_names.Count ? s_names[handle - 1] : null; }
        internal static string NameAt(int index) { return index >= 0 && index < s_names.Count ? s_names[index] : null; }

        /// The host's load: unloads the current scene, names the new one, and builds it at once.
        internal static void Load(string sceneName, Action build)
        {
            if (sceneName is null) throw new ArgumentNullException(nameof(sceneName));
            int handle = Register(sceneName);
            if (build != null) s_builders[sceneName] = build;
            Unload();
            s_activeHandle = handle;
            if (s_builders.TryGetValue(sceneName, out Action b)) b();
        }

        static void Unload()
        {
            foreach (GameObject g in PlayerLoop.Roots())
                if (!g._dontDestroyOnLoad && g) PlayerLoop.DestroyGameObject(g);
        }

        internal static void Request(string sceneName, SceneLoadOperation op)
        {
            if (sceneName is null || !s_builders.ContainsKey(sceneName) && !s_names.Contains(sceneName))
                Debug.LogWarning("Scene '" + sceneName + "' has no builder from the host; it loads empty.");
            s_pendingName = sceneName ?? "";
            if (op != null) s_pendingOps.Add(op);
        }

        internal static void ProcessPendingLoad()
        {
            if (s_pendingName is null) return;
            foreach (SceneLoadOperation op in s_pendingOps)
                if (!op.allowSceneActivation) return;
            string sceneName = s_pendingName;
            s_pendingName = null;
            SceneLoadOperation[] ops = s_pendingOps.ToArray();
            s_pendingOps.Clear();
            Load(sceneName, null);
            foreach (SceneLoadOperation op in ops) op.Finish();
        }
    }
}
