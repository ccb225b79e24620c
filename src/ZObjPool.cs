/*
 * Keeps idle objects on a stack. New pops one and applies resetAction, or builds a fresh one with
 * initAction when the stack is empty. Store calls the object's own Reset before pushing it back.
 */
using System;
using System.Collections.Generic;

public sealed class ZObjPool<T> where T : class, IResetable, new()
{
    private Stack<T> objects;
    private Action<T> resetAction;
    private Action<T> initAction;

    public ZObjPool(int initSize, Action<T> resetAction = null, Action<T> initAction = null)
    {
        objects = new Stack<T>(initSize);
        this.resetAction = resetAction;
        this.initAction = initAction;
    }

    /// <summary>
    /// Fills the stack ahead of time, and each pre-created object gets initAction and then Reset.
    /// </summary>
    public void Init(int preCreateCount)
    {
        for (int i = 0; i < preCreateCount; ++i)
        {
            Store(Create());
        }
    }

    public T New()
    {
        if (objects.Count > 0)
        {
            T element = objects.Pop();
            if (resetAction != null)
            {
                resetAction(element);
            }
            return element;
        }
        else
        {
            return Create();
        }
    }

    private T Create()
    {
        T element = new T();
        if (initAction != null)
        {
            initAction(element);
        }
        return element;
    }

    public void Store(T obj)
    {
        // Reset runs on every stored object, so the stack only ever holds objects that have been
        // through it.
        obj.Reset();
        objects.Push(obj);
    }

    public void Clear()
    {
        objects.Clear();
    }
}
