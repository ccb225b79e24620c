/*
 * Starts polling loops by adding a new LoopedCallback to a game object, by default the singleton's
 * own, and setting its interval and action at once, before the component's Start runs its
 * coroutine.
 */
using System;
using UnityEngine;

namespace ElsaDex
{
    public class ZTimerManager : Singleton<ZTimerManager>
    {
        public LoopedCallback ScheduleTimedCallback(float timeInterval, Func<bool> action)
        {
            return ScheduleTimedCallback(base.gameObject, timeInterval, action);
        }

        public static LoopedCallback ScheduleTimedCallback(GameObject go, float timeInterval, Func<bool> action)
        {
            LoopedCallback loopedCallback = go.AddComponent<LoopedCallback>();
            loopedCallback.ScheduleTimedCallback(timeInterval, action);
            return loopedCallback;
        }
    }
}
