/*
 * Keeps the listeners for one event type and hands each event to them, newest first, through the
 * subclass's HandleListener. A depth counter tracks dispatches in progress. While it is above
 * zero, a removal only marks the listener deleted, so the list is not shifted during iteration,
 * and deleted listeners are swept out after the pass.
 */
using System.Collections.Generic;

internal abstract class ZEventDispatcher
{
    public List<ZEventListener> listeners = new List<ZEventListener>();
    public System.Type eventType;
    public int dispactchingLevel;

    public ZEventDispatcher(System.Type eventType)
    {
        this.eventType = eventType;
    }

    public void AddListener(ZEventListener listener)
    {
        listeners.Add(listener);
    }

    public void dispatch(FennoDorEvent gameEvent)
    {
        ++dispactchingLevel;
        // The start index is fixed at the beginning, so listeners appended during this pass are
        // not called in it.
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            ZEventListener listener = listeners[i];
            if (listener.IsDeleted()) continue;
            HandleListener(gameEvent, listener);
        }

        --dispactchingLevel;
        // Removes every listener marked deleted, including those marked while the pass ran.
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            ZEventListener listener = listeners[i];
            if (listener.IsDeleted())
            {
                listeners.RemoveAt(i);
            }
        }
    }

    public void RemoveListener(ZEventListener listener)
    {
        if (dispactchingLevel > 0)
        {
            listener.MarkDeleted();
        }
        else
        {
            listeners.Remove(listener);
        }
    }

    public void Clear()
    {
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            var listener = listeners[i];
            // Marks each listener deleted before emptying the list, so any code still holding it
            // sees IsDeleted as true.
            listener.MarkDeleted();
        }
        listeners.Clear();
    }

    protected abstract void HandleListener(FennoDorEvent gameEvent, ZEventListener listener);
}
