/*
 * Hands out objects in sequence from a growing list and reuses earlier instances after ResetAll
 * rewinds the cursor. Objects are never returned one at a time, so every object taken since the
 * last ResetAll stays out until the next rewind.
 */
using System;
using System.Collections.Generic;
public sealed class ObjPoolUniform<T> where T : class, new()
{
    private List<T> objects;
    /// <summary>
    /// Index of the next list entry to hand out; entries before it were handed out since the last
    /// ResetAll.
    /// </summary>
    private int nextIndex;
    private Action<T> resetAction;
    private Action<T> initAction;

    public ObjPoolUniform(int initSize, Action<T> resetAction = null, Action<T> initAction = null)
    {
        objects = new List<T>(initSize);
        this.resetAction = resetAction;
        this.initAction = initAction;
    }

    public T New()
    {
        // Reused entries get resetAction, while fresh ones created below get initAction instead.
        if (nextIndex < objects.Count)
        {
            T element = objects[nextIndex];
            ++nextIndex;
            if (resetAction != null)
            {
                resetAction(element);
            }
            return element;
        }
        else
        {
            T element = new T();
            objects.Add(element);
            ++nextIndex;
            if (initAction != null)
            {
                initAction(element);
            }
            return element;
        }
    }

    public void ResetAll()
    {
        nextIndex = 0;
    }

    public void Clear()
    {
        objects.Clear();
    }
}
