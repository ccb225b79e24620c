// Stand-in for the Unity engine's Resources (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// Loads from the folder Resources/ beside the program (Unity's Assets/Resources):
    /// a TextAsset from path + .json/.txt/.bytes/..., a GameObject (or a component on its root) from
    /// path + .prefab, kept inactive as the template Instantiate copies; art types get a blank
    /// placeholder named after the path's last segment. Each asset is loaded once.
    public static class Resources
    {
        static readonly string[] s_textExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly HashSet<string> s_loading = new HashSet<string>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path is null) return null;
            path = path.Replace('\\', '/').Trim('/');
            Type type = systemTypeInstance ?? typeof(Object);
            bool objectKind = typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type);
            if (type == typeof(Object) || objectKind)
            {
                GameObject template = LoadPrefab(path);
                if (!(template is null))
                    return type == typeof(Object) || type == typeof(GameObject) ? template : (Object)template.GetComponent(type);
                if (objectKind) return null;
            }
            if (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type))
            {
                TextAsset text = LoadText(path);
                if (!(text is null) || type != typeof(Object)) return text;
                return null;
            }
            // Any other art type gets a blank placeholder even when no file exists, unlike Unity,
            // which returns null for a missing path.
            return Placeholder(path, type);
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest(Load(path, type));
            // The request is already complete when it is returned, unlike Unity, where isDone
            // becomes true only on a later frame.
            r.Finish();
            return r;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing and is done at once; s_cache keeps every asset loaded so far.
            ResourceRequest r = new ResourceRequest(null);
            r.Finish();
            return r;
        }

        /// <summary>
        /// Does nothing, unlike Unity, which frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        public static T GetBuiltinResource<T>(string path) where T : Object { return GetBuiltinResource(typeof(T), path) as T; }

        public static Object GetBuiltinResource(Type type, string path)
        {
            // Gives a placeholder, or null for types Placeholder has no case for, instead of
            // Unity's built-in asset.
            return Placeholder("builtin/" + Path.GetFileNameWithoutExtension(path ?? ""), type);
        }

        // ---- loading ----

        static GameObject LoadPrefab(string path)
        {
            string key = "prefab:" + path.ToLowerInvariant();
            if (s_cache.TryGetValue(key, out Object cached)) return (GameObject)cached;
            string file = FindFile(path + ".prefab");
            if (file is null) return null;
            if (!s_loading.Add(key))
            {
                Debug.LogError("Prefab " + path + " refers to itself.");
                return null;
            }
            try
            {
                GameObject template = PrefabLoader.Load(path, file);
                s_cache[key] = template;
                return template;
            }
            catch (Exception e)
            {
                Debug.LogError("Prefab " + path + " could not be read: " + e.Message);
                return null;
            }
            finally { s_loading.Remove(key); }
        }

        static TextAsset LoadText(string path)
        {
            string key = "text:" + path.ToLowerInvariant();
            if (s_cache.TryGetValue(key, out Object cached)) return (TextAsset)cached;
            foreach (string ext in s_textExtensions)
            {
                string file = FindFile(path + ext);
                if (file is null) continue;
                TextAsset t = new TextAsset(LastSegment(path), File.ReadAllBytes(file));
                s_cache[key] = t;
                return t;
            }
            return null;
        }

        static Object Placeholder(string path, Type type)
        {
            Object o;
            string key = "art:" + type.FullName + ":" + path.ToLowerInvariant();
            if (s_cache.TryGetValue(key, out o)) return o;
            string name = LastSegment(path);
            if (type == typeof(Sprite))
            {
                Texture2D tex = new Texture2D(100, 100) { name = name };
                o = Sprite.Create(tex, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(100, 100);
            else if (type == typeof(AudioClip)) o = new AudioClip();
            else if (type == typeof(Font)) o = new Font();
            else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
            else if (type == typeof(Shader)) o = Shader.Find(name);
            else if (type == typeof(AnimationClip)) o = new AnimationClip();
            else if (type == typeof(RuntimeAnimatorController)) o = RuntimeAnimatorController.Placeholder();
            else return null;
            o.name = name;
            s_cache[key] = o;
            return o;
        }

        static string LastSegment(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        /// The file under Resources/ for that relative path; case is ignored when no exact match exists.
        static string FindFile(string relative)
        {
            string exact = Path.Combine(Root, relative);
            if (File.Exists(exact)) return exact;
            string dir = Root;
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                bool last = i == parts.Length - 1;
                string found = null;
                foreach (string e in last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase)) { found = e; break; }
                if (found is null) return null;
                dir = found;
            }
            return dir;
        }
    }

    /// Resources.LoadAsync's operation; the load itself is immediate.
    public class ResourceRequest : AsyncOperation
    {
        readonly Object _asset;

        internal ResourceRequest(Object asset) { _asset = asset; }

        public Object asset { get { return _asset; } }

        internal void Finish() { Complete(); }
    }
}
