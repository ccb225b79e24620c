// Stand-in for Unity's immediate-mode GUI (UnityEngine: GUI, GUISkin, GUIStyle, GUIStyleState), written for this project; not Unity's code.

namespace UnityEngine
{
    /// Nothing is drawn: the GUI keeps its state and answers as a frame without user input does.
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static Color s_color = Color.white;
        static GUISkin s_skin;

        /// The tint the following controls would be drawn with.
        public static Color color { get { return s_color; } set { s_color = value; } }

        public static GUISkin skin { get { return s_skin; } set { s_skin = value; } }

        /// No click arrives, so a button is never pressed.
        public static bool Button(Rect position, string text) { return false; }
    }

    /// A set of styles for the GUI; the stand-in holds none, since nothing is drawn.
    public class GUISkin : ScriptableObject
    {
    }

    public class GUIStyle
    {
        GUIStyleState m_Normal = new GUIStyleState();

        public GUIStyle() { }

        /// How a control looks in its plain state.
        public GUIStyleState normal { get { return m_Normal; } set { m_Normal = value; } }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }
}
