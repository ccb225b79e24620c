/*
 * Weekly stage success dialog. Start shows the reward tickets from the weekly row for the
 * runtime's stageId. Finish waits 0.8 s, pops the dialog and then invokes the callback if one was
 * given.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ZM3WeeklySuccessDialog : FennoDorDialogBase
{
    public Text tickets;

    void Start()
    {
        var runtime = Singleton<TaldaVel.ZEraseManager>.Instance.eraseController.eraseRuntime;
        var e = ZTableManager.Instance.GetM3StageWeeklyByID(runtime.stageId);

        tickets.text =""+ e.RewardTicket;
    }

    public void Finish(Action callback)
    {
        MonoBehaviourExt.Delay(this, 0.8f, delegate ()
        {
            Singleton<ZUIManager>.Instance.PopDialog(this, () =>
            {
                if (callback != null)
                    callback();
            });
        });
    }
}
