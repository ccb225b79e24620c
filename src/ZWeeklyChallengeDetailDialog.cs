/*
 * Shows the time left in the weekly challenge. Each ChallengeProps.State event stores the state
 * and the remaining seconds, records the server time as a baseline and starts a half-second
 * repeating refresh. The countdown is worked out from that baseline, not from repeated decrements.
 * OnGo pops the dialog and then asks for the challenge dialog with reason INIT.
 */
using System;
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ZWeeklyChallengeDetailDialog : FennoDorDialogBase
{
	public Text timeLabel;

	private ZUserChallengeData.State _state;

	private int countBegin;
	private int countTime;
	private ElsaDex.LoopedCallback _loopCallback;

	private void Start()
	{
		var eventComp = GetEventComp();
		eventComp.Listen<ChallengeProps.State>(evt =>
		{
			_state = evt.state;
			countTime = evt.remainTime;
			// The baseline lets UpdateCountdown subtract the elapsed server time from the
			// remaining time the event reported.
			countBegin = ZTimeUtils.StableServerTime;
			if (_loopCallback == null)
			{
				// Scheduled only once; later state events only replace the state and the baseline.
				_loopCallback = GameUtils.ScheduleTimedCallback(gameObject, 0.5f, UpdateCountdown);
			}
			UpdateCountdown();
		});
	}

	private bool UpdateCountdown()
	{
		if (_state == ZUserChallengeData.State.OPEN)
		{
			// With countTime 7200, countBegin 1000 and a server time of 1600, 6600 seconds remain.
			// The result is clamped at 0, and in any state other than OPEN the label is left
			// unchanged.
			int remainTime = Math.Max(0, countTime - (ZTimeUtils.StableServerTime - countBegin));
			timeLabel.text = GameUtils.DurationToHMSWithDay(remainTime);
		}

		return false;
	}

    public void OnGo()
    {
        Singleton<ZUIManager>.Instance.PopDialog(this, () =>
        {
            GetEventComp().Send(GameEvents.ChallengeShowDialog.Create(ZChallengeChangePositionReason.INIT, true));
        });
    }
}
