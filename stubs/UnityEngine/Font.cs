// Stand-in for the Unity engine's Font (UnityEngine), written for this project; not Unity's code.
namespace UnityEngine
{
    /// A font, by name only; nothing is rendered.
    public sealed class Font : Object
    {
        public Font() { }

        public Font(string name) { this.name = name; }

        public string[] fontNames { get; set; }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size)
        {
            return new Font(fontname) { fontNames = new[] { fontname } };
        }

        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size)
        {
            return new Font(fontnames != null && fontnames.Length > 0 ? fontnames[0] : "") { fontNames = fontnames };
        }
    }
}
