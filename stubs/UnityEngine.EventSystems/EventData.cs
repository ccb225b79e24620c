// Stand-in for Unity UI's event data and raycast result (UnityEngine.EventSystems), written for this project; not Unity's code.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }

    /// A hit of a UI raycast.
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
