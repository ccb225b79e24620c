using System;
using System.Collections;
using UnityEngine;

//MonoBehaviour扩展方法
public static class MonoBehaviourExt
{
    /// <summary>
    /// Runs the callback after the given seconds of game time, on a coroutine of mb, so it is
    /// dropped when mb's object is destroyed or deactivated.
    /// </summary>
    public static void Delay(this MonoBehaviour mb, float seconds, Action callback)
    {
        mb.StartCoroutine(DelayCoroutine(seconds, callback));
    }

    private static IEnumerator DelayCoroutine(float seconds, Action callback)
    {
        yield return new WaitForSeconds(seconds);
        if (callback != null)
        {
            callback();
        }
    }
}
