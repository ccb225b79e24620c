/*
 * Lets any thread hand an Action to the main thread. Init records the calling thread as the main
 * one, and CallInMainThread runs an action at once when called on that thread; otherwise it queues
 * the action under a lock. Update drains the queue once per frame. Until Init has run, every
 * action is queued, even one posted from the main thread.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;

public class ZMainThreadRunner : Singleton<ZMainThreadRunner>
{
    static List<Action> _pendingActionList = new List<Action>();
    static List<Action> _copyActionList = new List<Action>();
    static Thread _mainThread;

    public void Init()
    {
        _mainThread = Thread.CurrentThread;
    }

    public void Awake()
    {
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    public void CallInMainThread(Action action)
    {
        if (action == null)
        {
            return;
        }
        if (Thread.CurrentThread.Equals(_mainThread))
        {
            action();
            return;
        }
        lock (_pendingActionList)
        {
            _pendingActionList.Add(action);
            // Clearing the flag lets Update skip taking the lock on frames with nothing queued;
            // the field is volatile so the main thread sees writes made by posting threads.
            _isNoActionsPending = false;
        }
    }

    volatile bool _isNoActionsPending = true;

    void Update()
    {
        if (_isNoActionsPending)
        {
            return;
        }

        _copyActionList.Clear();
        lock (_pendingActionList)
        {
            // The queue is copied and the lock released before anything runs, so posting threads
            // never wait on an action's execution.
            _copyActionList.AddRange(_pendingActionList);
            _pendingActionList.Clear();

            _isNoActionsPending = true;
        }
        for (int i = 0; i < _copyActionList.Count; i++)
        {
            _copyActionList[i]();
        }
        _copyActionList.Clear();
    }
}
