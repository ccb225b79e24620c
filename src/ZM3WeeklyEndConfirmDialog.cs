/*
 * Weekly challenge version of the end dialog. It shows goal progress, the moves used and the gem
 * price to restart. Ending and paying both report through the challenge-failed event, with a
 * different flag on each path.
 */
using UnityEngine;
using UnityEngine.UI;

using TaldaVel;

public class ZM3WeeklyEndConfirmDialog : ZM3EndGameDialog
{
    public Text moveUsed;
    public Text gemCost;

    override public void Init(ZEraseRuntimeData runtime) 
    {
        // Skips the base Init and registers no energy listener; only the goals, moves and gem
        // price are shown.
        _runtime = runtime;
        UpdateTarget();
        // Moves used are shown as a negative number. Example: 25 moves shows -25.
        moveUsed.text = (-_runtime.moveUsed).ToString();
        int gem = ZTableManager.Instance.GetGameConfigByID(1).WeeklyChRestartGem;
        gemCost.text = gem.ToString();
    }

    public override void OnEnd()
    {
        Singleton<ZUIManager>.Instance.PopDialog(this, delegate()
        {
            GetEventComp().Send(GameEvents.EraseChallengeFailed.Create(true));
        });
    }

    public void OnBuy()
    {
        int gem = ZTableManager.Instance.GetGameConfigByID(1).WeeklyChRestartGem;
        // The gem price is read again from the config when buying. On success only the event is
        // sent; this method does not pop the dialog.
        GetEventComp().Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, gem, (success =>
        {
            if (!success)
            {
                return;
            }
            GetEventComp().Send(GameEvents.EraseChallengeFailed.Create(false));
        }), string.Empty));
    }
}
