/*
 * Restart prompt for a weekly challenge. Init shows the moves left in the running game and sends a
 * step-sync animation from startPos. Play is accepted only 1.5 s after Init and 3 s after the
 * previous accepted tap; it ends the current game, then starts the same stage and level again with
 * the selected boosters. Closing reports a failed challenge with reduceMove false and does not pop
 * the dialog itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TaldaVel;

public class ZM3WeeklyRestartDialog : ZM3StartBaseDialog
{
    public ZChallengeStepLabel move;
    public Transform startPos;
    private float initTime;
    private float lastClickTime;
    private float delay = 1.5f;
    private float cdTime = 3f;

    public override void Init(TaldaVel.FennoDorMode mode, int id, int index = 0)
    {
        base.Init(mode, id, index);
        move.SetInitValue(Singleton<ZEraseManager>.Instance.eraseController.eraseRuntime.moveLeft);
        GetEventComp().Send(GameEvents.ChallengeSyncStepWithAnim.Create(startPos.position));

        initTime = Time.time;
    }

    public void Play()
    {
        if (Time.time - initTime > delay && Time.time - lastClickTime > cdTime)
        {
            lastClickTime = Time.time;
            Singleton<ZEventManager>.Instance.Send<GameEvents.EraseEndGame>();
            GetEventComp().Send(GameEvents.ErasePlayChallenge.Create(_stageId, _stageLevelindex, _eraseMapDatas, GetUsedBoosters()));
        }
    }

    public override void OnClose()
    {
        GetEventComp().Send(GameEvents.EraseChallengeFailed.Create(false));
    }
}
