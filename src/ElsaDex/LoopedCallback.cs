/*
 * Unity component that waits a fixed real-time interval, calls an action, and repeats until the
 * action returns true or Stop is called, then destroys itself. ScheduleTimedCallback must set the
 * interval and action before Start launches the coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ElsaDex
{
    public class LoopedCallback : MonoBehaviour
    {
        private void Start()
        {
            base.StartCoroutine(this.Handler());
        }

        public void Stop()
        {
            this.mStop = true;
        }

        public void ScheduleTimedCallback(float timeInterval, Func<bool> action)
        {
            this.mTimeInterval = timeInterval;
            this.mAction = action;
            this.mStop = false;
        }

        private IEnumerator Handler()
        {
            bool isFinished = false;

            while (!isFinished && !this.mStop)
            {
                yield return new WaitForSecondsRealtime(this.mTimeInterval);

                // Checked again after the wait so a Stop during the interval skips the action.
                if (this.mStop)
                {
                    break;
                }

                isFinished = this.mAction();
            }

            UnityEngine.Object.Destroy(this);
            yield break;
        }

        private float mTimeInterval;
        private Func<bool> mAction;
        private bool mStop;
    }
}
