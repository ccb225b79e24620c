/*
 * Turns pointer down, up, click, begin-drag and drag callbacks from the UI event system on this
 * GameObject into UnityEvent objects. Each one is sent through the component returned by
 * GetEventComp and carries the raw PointerEventData with this GameObject as its trigger.
 */
using GameEvents;
using UnityEngine.EventSystems;


public class ZViewEventHandler : ZComponentBase, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IDragHandler, IBeginDragHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        // Each callback takes an event from UnityEvent.Create, and the five handlers differ only
        // in the event kind.
        GetEventComp().Send(UnityEvent.Create(UnityEvent.EventType.PointerDown, eventData, gameObject));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GetEventComp().Send(UnityEvent.Create(UnityEvent.EventType.PointerClick, eventData, gameObject));
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        GetEventComp().Send(UnityEvent.Create(UnityEvent.EventType.PointerUp, eventData, gameObject));
    }

    public void OnDrag(PointerEventData eventData)
    {
        GetEventComp().Send(UnityEvent.Create(UnityEvent.EventType.Drag, eventData, gameObject));
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        GetEventComp().Send(UnityEvent.Create(UnityEvent.EventType.BeginDrag, eventData, gameObject));
    }
}
