// Stand-in for the Unity engine's Material and Shader (UnityEngine), written for this project; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        internal Shader() { }

        public static Shader Find(string name) { return new Shader { name = name }; }

        public static void WarmupAllShaders() { }
    }

    /// Shader parameters, kept so that what is set can be read back.
    public class Material : Object
    {
        [System.NonSerialized] Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            _floats = new Dictionary<string, float>(source._floats);
            name = source.name;
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value) { _floats[name] = value; }

        public float GetFloat(string name) { return _floats.TryGetValue(name, out float v) ? v : 0f; }

        public void SetVectorArray(string name, List<Vector4> values) { }

        public void SetVectorArray(string name, Vector4[] values) { }

        internal override Object CloneAsset()
        {
            Material m = new Material(this);
            m.name = name + "(Clone)";
            return m;
        }
    }
}
