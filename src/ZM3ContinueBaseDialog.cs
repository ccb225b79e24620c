/*
 * Base class for the out-of-moves dialog. Init stores the runtime and the end-of-game callback,
 * and a subclass fills entry. OnPurchase spends entry.CostGem gems for a continue, and OnClose
 * hands the game over to EraseTryEndGame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using TaldaVel;

public class ZM3ContinueBaseDialog : FennoDorDialogBase
{
    protected ZTableM3TimesPrice.Entry entry;
    protected ZEraseRuntimeData runtimeData;
    protected Action<bool> callback;
    public virtual void Init(ZEraseRuntimeData runtime, Action<bool> callback)
    {
        runtimeData = runtime;
        this.callback = callback;
    }

    public void OnPurchase()
    {
        // The analytics key caps at five; for example, ContinueTimes 0 gives "continue1" and 7
        // gives "continue5".
        string key = "continue" + Math.Min((runtimeData.ContinueTimes + 1), 5);
        GetEventComp().Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, entry.CostGem, (bool success) =>
        {
            if (success)
            {
                // Extra moves or time, the continue counter and the gem total change only after
                // the dialog has popped. The usage report below is sent on both success and
                // failure.
                Singleton<ZUIManager>.Instance.PopDialog(this, () =>
                {
                    Singleton<ZEventManager>.Instance.Send(GameEvents.AddMoveOrTime.Create());
                    Singleton<ZEventManager>.Instance.Send(GameEvents.PurchaseContinue.Create(this.entry, runtimeData.mode));
                    runtimeData.increaseContinueTimes();
                    runtimeData.CostGemInGame(entry.CostGem);
                });
            }
            GetEventComp().Send(GameEvents.ZGB_SendBoosterUseBi.Create(runtimeData.UUID, key, 0, 0));
        }, key));
    }

    public override void OnClose()
    {
        Singleton<ZUIManager>.Instance.PopDialog(this, () => { GetEventComp().Send(GameEvents.EraseTryEndGame.Create(runtimeData, callback)); });
    }
}
