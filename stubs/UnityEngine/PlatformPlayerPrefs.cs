// Stand-in for the Unity engine's PlayerPrefs (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Kept in playerprefs.json in Application.persistentDataPath: read when first used (again when
    // that folder changes) and written whole on each change. A key holds one int, float or string;
    // a getter of another type gives its default.
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";

        static readonly object s_Lock = new object();
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_Path;

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v = Get(key); return v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v = Get(key); return v is string ? (string)v : defaultValue; }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                Load();
                return s_Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                Load();
                if (s_Values.Remove(key))
                    Write();
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                Load();
                Write();
            }
        }

        static object Get(string key)
        {
            lock (s_Lock)
            {
                Load();
                object v;
                return s_Values.TryGetValue(key, out v) ? v : null;
            }
        }

        static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Load();
                s_Values[key] = value;
                // Each change writes the file at once, whereas Unity keeps changes in memory until
                // Save is called or the application quits.
                Write();
            }
        }

        static void Load()
        {
            string path = Path.Combine(Application.persistentDataPath, FileName);
            // Reloading when Application.persistentDataPath changes has no match in Unity, whose
            // preferences are kept in a platform store apart from that folder.
            if (path == s_Path)
                return;
            s_Path = path;
            s_Values.Clear();
            if (!File.Exists(path))
                return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement root = doc.RootElement;
                JsonElement section;
                if (root.TryGetProperty("ints", out section))
                    foreach (JsonProperty p in section.EnumerateObject())
                        s_Values[p.Name] = p.Value.GetInt32();
                if (root.TryGetProperty("floats", out section))
                    foreach (JsonProperty p in section.EnumerateObject())
                        s_Values[p.Name] = p.Value.GetSingle();
                if (root.TryGetProperty("strings", out section))
                    foreach (JsonProperty p in section.EnumerateObject())
                        s_Values[p.Name] = p.Value.GetString();
            }
        }

        static void Write()
        {
            string tmp = s_Path + ".tmp";
            using (FileStream fs = File.Create(tmp))
            using (Utf8JsonWriter w = new Utf8JsonWriter(fs, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                w.WriteStartObject("ints");
                foreach (KeyValuePair<string, object> kv in s_Values)
                    if (kv.Value is int)
                        w.WriteNumber(kv.Key, (int)kv.Value);
                w.WriteEndObject();
                w.WriteStartObject("floats");
                foreach (KeyValuePair<string, object> kv in s_Values)
                    if (kv.Value is float)
                        w.WriteNumber(kv.Key, (float)kv.Value);
                w.WriteEndObject();
                w.WriteStartObject("strings");
                foreach (KeyValuePair<string, object> kv in s_Values)
                    if (kv.Value is string)
                        w.WriteString(kv.Key, (string)kv.Value);
                w.WriteEndObject();
                w.WriteEndObject();
            }
            File.Move(tmp, s_Path, true);
        }
    }
}
