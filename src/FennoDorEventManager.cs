/*
 * Routes events to listeners by exact event type. Each Type maps to one dispatcher, made on the
 * first Listen or ObserveListen for that type. Send looks up the dispatcher for the event's
 * runtime type, dispatches the event, and then hands it to the object pool's Free.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class ZEventManager : Singleton<ZEventManager>
{ 
    /// <summary>
    /// The first registration for a type fixes its dispatcher kind. A later Listen or ObserveListen
    /// for that type adds to whichever kind already exists.
    /// </summary>
    private Dictionary<Type,ZEventDispatcher> _dispatchers = new Dictionary<Type, ZEventDispatcher>();

    /// <summary>
    /// Returns null for a null callback. Otherwise it registers the callback and then sends a
    /// FennoDorListenEvent announcing the new listener.
    /// </summary>
    public ZEventListener Listen<T>(ZEventListenerForEvent<T>.EventDelegate callback) where T : FennoDorEvent
    {
        if (callback == null)
        {
            return null;
        }

        ZEventListener l = new ZEventListenerForEvent<T>(callback);
        ZEventDispatcher d;
        if (!_dispatchers.TryGetValue(l.eventType, out d))
        {
            d = new ZNormalEventDispatcher(l.eventType);
            _dispatchers.Add(l.eventType, d);
        }

        d.AddListener(l);

        var gameEvent = FennoDorListenEvent<T>.Create(l);
        Send(gameEvent);

        return l;
    }

    public ZEventListener ObserveListen<T>(ZEventListenerObserve<T>.EventDelegate callback) where T : FennoDorEvent
    {
        if (callback == null)
        {
            return null;
        }

        ZEventListener l = new ZEventListenerObserve<T>(callback);
        ZEventDispatcher d;
        if (!_dispatchers.TryGetValue(l.eventType, out d))
        {
            d = new ZObserveEventDispatcher(l.eventType, this);
            _dispatchers.Add(l.eventType, d);
        }
        d.AddListener(l);

        // Sends the listener's GetEvent result only when it is non-null, so registering may
        // dispatch an event for this type at once.
        var gameEvent = l.GetEvent();
        if (gameEvent != null)
        {
            Send(gameEvent);
        }
        
        return l;
    }

    public void RemoveListener(ZEventListener listener)
    {
        if (listener == null)
        {
            return;
        }
        ZEventDispatcher d;
        if (_dispatchers.TryGetValue(listener.eventType, out d))
        {
            d.RemoveListener(listener);
        }
    }

    public void Send(FennoDorEvent gameEvent)
    {
        if (gameEvent == null)
        {
            return;
        }

        ZEventDispatcher d;
        if (_dispatchers.TryGetValue(gameEvent.GetType(), out d))
        {
            d.dispatch(gameEvent);
        }
        // Free is called even when no dispatcher matched.
        ZEventObjectPool.Instance.Free(gameEvent);
    }

    /// <summary>
    /// Dispatches null instead of an event object, so listeners reached this way must accept null.
    /// Nothing is freed.
    /// </summary>
    public void Send<T>() where T : FennoDorEvent
    {
        Type eventType = typeof(T);
        ZEventDispatcher d;
        if (_dispatchers.TryGetValue(eventType, out d))
        {
            d.dispatch(null);
        }
    }

    /// <summary>
    /// Clears the dispatcher found for the event's runtime type but keeps it in the map, so its
    /// kind stays for later listeners.
    /// </summary>
    public void RemoveAllListenersForEvent(FennoDorEvent gameEvent)
    {
        if (gameEvent == null)
        {
            return;
        }
        ZEventDispatcher d;
        if (_dispatchers.TryGetValue(gameEvent.GetType(), out d))
        {
            d.Clear();
        }
    }
}

public class FennoDorEvent
{
    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    public static T Create<T>(T gameEvent) where T : FennoDorEvent
    {
        return gameEvent;
    }
}
