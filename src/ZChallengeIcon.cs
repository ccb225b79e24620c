/*
 * Shows a countdown while a challenge is open. Each state event records the remaining time and the
 * server time it arrived, starts a half-second repeating update the first time, and shows the time
 * node only for OPEN.
 */
using UnityEngine;
using UnityEngine.UI;
using ElsaDex;

public class ZChallengeIcon : ZComponentBase
{
    public Text timeLable;
    public GameObject timeNode;

    ZUserChallengeData.State _state;
    int countBegin;
    int countTime;
    LoopedCallback _loopCallback;

    private void Start()
    {
        var ec = GetEventComp();
        timeNode.SetActive(false);
        ec.Listen<ChallengeProps.State>(evt =>
        {
            _state = evt.state;
            countTime = evt.remainTime;
            // Remaining time is measured from this moment, so the label counts down without
            // further events.
            countBegin = ZTimeUtils.StableServerTime;
            if(_loopCallback == null)
                _loopCallback = GameUtils.ScheduleTimedCallback(gameObject, 0.5f, UpdateCountdown);
            timeNode.SetActive(_state == ZUserChallengeData.State.OPEN);
            UpdateCountdown();
        });
    }

    bool UpdateCountdown()
    {
        if(_state == ZUserChallengeData.State.OPEN)
        {
            // Clamped at zero: remainTime 60 with 75 elapsed shows 0, not -15.
            int countLeft = System.Math.Max(0, countTime - (ZTimeUtils.StableServerTime - countBegin));
            timeLable.text = GameUtils.DurationToHMSWithDay(countLeft);  
        }
        return false;
    }
}
