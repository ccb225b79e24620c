/*
 * Shows the time left until challenge steps recover. StepLeft events store whether recovery is
 * running and its target server time. A callback every half second redraws the text, or clears it
 * when not recovering.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ZChallengeStepCountDownLabel : ZUserResourceTarget
{
	private Text label;
	private ElsaDex.LoopedCallback _loopCallback;
    private bool isInRecovery;
    private int recoveryTime;

    private void Start()
	{
		label = GetComponent<Text>();

		if (label != null)
		{
			FennoDorEventComponent evtComp = GetEventComp();
			evtComp.Listen<ChallengeProps.StepLeft>(evt =>
			{
                isInRecovery = evt.isInRecovery;
                recoveryTime = evt.recoveryTime;
			});
		}

		if (_loopCallback == null)
		{
			_loopCallback = GameUtils.ScheduleTimedCallback(gameObject, 0.5f, UpdateCountdown);
		}

		UpdateCountdown();
	}

    private bool UpdateCountdown()
    {
        if (isInRecovery)
        {
            int stableServerTime = ZTimeUtils.StableServerTime;
            // The value is clamped at zero, so a target that has already passed shows zero instead
            // of a negative duration.
            int diff = Math.Max(0, recoveryTime - stableServerTime);
            label.text = GameUtils.DurationToHMS(diff);
        }
        else
        {
            label.text = string.Empty;
        }

        return false;
    }
}
