/*
 * A lazily created singleton that holds at most one spare event object per concrete type. GetNew
 * hands out that spare and empties its slot, or constructs a new object. Free stores an object
 * only when its type's slot is empty; otherwise the object is dropped. Objects are not reset on
 * either path.
 */
using System;
using System.Collections.Generic;

public class ZEventObjectPool
{
    #region 单例

    static private ZEventObjectPool _instance = null;

    static public ZEventObjectPool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ZEventObjectPool();
            }
            return _instance;
        }
    }

    #endregion

    private Dictionary<Type, FennoDorEvent> _dict = new Dictionary<Type, FennoDorEvent>();

    public T GetNew<T> () where T : FennoDorEvent, new()
    {
        var t = typeof(T);
        FennoDorEvent evt;
        if (_dict.TryGetValue(t, out evt) && evt != null)
        {
            // Emptying the slot keeps one instance from being handed out twice.
            _dict[t] = null;
            return evt as T;
        }
        else
        {
            return new T();
        }
    }

    public void Free(FennoDorEvent evt)
    {
        var t = evt.GetType();
        FennoDorEvent pooledEvt;
        if (!_dict.TryGetValue(t, out pooledEvt) || pooledEvt == null)
        {
            _dict[t] = evt;
        }
    }

    public void Clear ()
    {
        _dict.Clear();
    }

}
