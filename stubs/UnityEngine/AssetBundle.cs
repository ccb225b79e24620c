// Stand-in for the Unity engine's AssetBundle (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// A bundle is a zip file of assets in the formats Resources reads, under their asset paths
    /// ("assets/resources/tables/0/room_0.json"). LoadAsset finds an entry by its path or its file
    /// name, with or without extension, ignoring case: a TextAsset from a text file, a GameObject
    /// (or a component on its root) from a .prefab, a blank placeholder for art. Each asset is made
    /// once per bundle.
    public sealed class AssetBundle : Object
    {
        static readonly string[] s_textExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };

        readonly Dictionary<string, byte[]> _entries;
        readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        internal AssetBundle(string name, Dictionary<string, byte[]> entries)
        {
            this.name = name;
            _entries = entries;
        }

        /// The zip's files by path, or null when the data is not a zip.
        internal static Dictionary<string, byte[]> ReadEntries(byte[] data)
        {
            if (data == null || data.Length == 0) return null;
            try
            {
                Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        if (entry.FullName.EndsWith("/")) continue;
                        using (Stream s = entry.Open())
                        using (MemoryStream m = new MemoryStream())
                        {
                            s.CopyTo(m);
                            entries[entry.FullName.Replace('\\', '/')] = m.ToArray();
                        }
                    }
                }
                return entries;
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return LoadFromMemoryCore(File.ReadAllBytes(path), Path.GetFileName(path));
        }

        /// Done at once, as Resources.LoadAsync is here.
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest(LoadFromFile(path));
            request.Finish();
            return request;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return LoadFromMemoryCore(binary, "");
        }

        static AssetBundle LoadFromMemoryCore(byte[] data, string name)
        {
            Dictionary<string, byte[]> entries = ReadEntries(data);
            if (entries == null)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + name + "'.");
                return null;
            }
            return new AssetBundle(name, entries);
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            if (_destroyed || string.IsNullOrEmpty(name)) return null;
            type = type ?? typeof(Object);
            string wanted = name.Replace('\\', '/').ToLowerInvariant();
            foreach (string key in _entries.Keys)
            {
                if (!Matches(key, wanted)) continue;
                Object asset = Load(key, type);
                if (!(asset is null)) return asset;
            }
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in _loaded.Values)
                    if (o) DestroyImmediate(o, true);
            }
            _loaded.Clear();
            _destroyed = true;
        }

        static bool Matches(string key, string wanted)
        {
            key = key.ToLowerInvariant();
            string file = key.Substring(key.LastIndexOf('/') + 1);
            return key == wanted || WithoutExtension(key) == wanted || file == wanted || WithoutExtension(file) == wanted;
        }

        static string WithoutExtension(string path)
        {
            int dot = path.LastIndexOf('.');
            return dot > path.LastIndexOf('/') ? path.Substring(0, dot) : path;
        }

        Object Load(string key, Type type)
        {
            // The requested type is part of the cache key, so one prefab asked for as Object and
            // then as GameObject is built twice and gives two different objects, where Unity
            // returns the same asset for both.
            string cacheKey = type.FullName + ":" + key;
            Object asset;
            if (_loaded.TryGetValue(cacheKey, out asset)) return asset;
            asset = Create(key, type);
            if (!(asset is null)) _loaded[cacheKey] = asset;
            return asset;
        }

        Object Create(string key, Type type)
        {
            string extension = Path.GetExtension(key).ToLowerInvariant();
            string path = WithoutExtension(key);
            string assetName = path.Substring(path.LastIndexOf('/') + 1);
            bool isText = Array.IndexOf(s_textExtensions, extension) >= 0;
            bool isPrefab = extension == ".prefab";
            bool objectKind = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);

            if (isPrefab && (objectKind || type == typeof(Object)))
            {
                GameObject template = LoadPrefab(path, _entries[key]);
                if (template is null || type == typeof(Object) || type == typeof(GameObject)) return template;
                return template.GetComponent(type);
            }
            if (isText && (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type)))
                return new TextAsset(assetName, _entries[key]);
            if (isText || isPrefab || objectKind || typeof(TextAsset).IsAssignableFrom(type)) return null;
            // Image files give a decoded Texture2D only when Object is asked for, and any named
            // art type gets a blank Resources placeholder rather than the bundle's bytes, where
            // Unity returns the asset stored in the bundle.
            if (type == typeof(Object))
            {
                if (extension != ".png" && extension != ".jpg" && extension != ".jpeg") return null;
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(_entries[key]);
                texture.name = assetName;
                return texture;
            }
            // Art: the same blank placeholder that Resources gives for that path and type.
            return Resources.Load(path, type);
        }

        static GameObject LoadPrefab(string path, byte[] json)
        {
            try
            {
                return PrefabLoader.LoadJson(path, new StreamReader(new MemoryStream(json)).ReadToEnd());
            }
            catch (Exception e)
            {
                Debug.LogError("Prefab " + path + " could not be read: " + e.Message);
                return null;
            }
        }
    }
}
