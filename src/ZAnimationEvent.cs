/*
 * Keeps callbacks in the order they were added and runs one chosen by index, such as from an
 * animation event.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ZAnimationEvent : ZComponentBase
{
    public List<System.Action> callbackList = new List<System.Action>();

    public void LinkEvent(int index)
    {
        // With two callbacks, index 2 fails 2 >= 3, so nothing runs; null entries are skipped too.
        if (callbackList.Count >= index + 1 && callbackList[index] != null)
        {
            callbackList[index]();
        }
    }

    public void ClearEvent()
    {
        callbackList.Clear();
    }

    public void AddEvent(System.Action callback)
    {
        callbackList.Add(callback);
    }
}
