// Stand-in for Unity UI's Selectable and Button (UnityEngine.UI), written for this project; not Unity's code.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// A control that can be pressed; pressing it makes it the event system's selection.
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }

        public virtual bool IsInteractable() { return m_Interactable; }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    /// A click is `onClick.Invoke()`, or OnPointerClick as the event system calls it (which also
    /// selects the button and does nothing while it is inactive or not interactable).
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
            m_OnClick.Invoke();
        }
    }
}
