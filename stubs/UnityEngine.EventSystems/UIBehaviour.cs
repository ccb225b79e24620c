// Stand-in for Unity UI's UIBehaviour (UnityEngine.EventSystems), written for this project; not Unity's code.
namespace UnityEngine.EventSystems
{
    /// Base of the UI components.
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}
