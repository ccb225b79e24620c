// Stand-in for Unity UI's EventSystem (UnityEngine.EventSystems), written for this project; not Unity's code.
namespace UnityEngine.EventSystems
{
    /// The scene's event system. There is no pointer here: input reaches the UI as the calls an
    /// event system would make (IPointer*Handler, Button.onClick). A scene always has one, so
    /// `current` makes one (kept across scene loads) when none is enabled.
    public class EventSystem : UIBehaviour
    {
        [System.NonSerialized] GameObject m_CurrentSelected;
        static EventSystem s_current;

        public static EventSystem current
        {
            get
            {
                if (!s_current)
                {
                    foreach (EventSystem e in FindObjectsOfType<EventSystem>())
                        if (e.isActiveAndEnabled) { s_current = e; break; }
                }
                if (!s_current)
                {
                    GameObject go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    s_current = go.AddComponent<EventSystem>();
                }
                return s_current;
            }
            set { s_current = value; }
        }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected ? m_CurrentSelected : null; } }

        public void SetSelectedGameObject(GameObject selected) { m_CurrentSelected = selected; }

        /// Whether the pointer is over a UI object: no pointer exists here, so never.
        public bool IsPointerOverGameObject() { return false; }

        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
