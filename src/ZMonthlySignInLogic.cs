/*
 * Runs the monthly sign-in feature. It claims today's reward from the current month's table entry,
 * and it grants the month bonus once the claimed-day count reaches the configured minimum. Both
 * claims work from the normal refresh time, not the raw clock. Claims are made through the shared
 * event component, which receives item grants, resource sync pauses, daily task progress,
 * analytics and sound events in a fixed order. The sign-in dialog opens either when a new-feature
 * entry with id "monthly_sign_in" is shown or, once the player reaches the open level, from the
 * pop-dialog queue, which this device's PlayerPrefs flag limits to one time.
 */
using System;
using UnityEngine;

public class ZMonthlySignInLogic : ZLogicBase
{
    public ZMonthlySignInLogic()
    {
    }

    protected override void registerEvents()
    {
        FennoDorEventComponent ec = GetEventComp();

        ec.Listen<GameEvents.MonthlySignIn>(evt =>
        {
            MonthlySignIn();
        });

        ec.Listen<GameEvents.ClaimMonthlySignInBonus>(evt =>
        {
            ClaimMonthlySignInBonus();
        });

        ec.Listen<GameEvents.TryPopDialog>(evt =>
        {
            // Other pop events are left for their own handlers, and this handler does not call
            // trigger for them.
            if (evt.eventType != ZPopDialogLogic.PopEvent.monthly_signin)
            {
                return;
            }
            if (Singleton<FennoDorRuntime>.Instance.userData.GetLevel() >= FennoDorTableTools.MonthlySignInOpenLevel())
            {
                // The flag is set only after a pop at or above the open level, so a player below
                // that level still gets the dialog once later; every other path triggers with
                // null.
                int popped = PlayerPrefs.GetInt("MONTHLY_SIGNIN_POPPED", 0);
                if (popped == 0)
                {
                    evt.trigger(ShowDialog());
                    PlayerPrefs.SetInt("MONTHLY_SIGNIN_POPPED", 1);
                    return;
                }
            }
            evt.trigger(null);
        });

        ec.Listen<GameEvents.NewFeatureShown>(evt =>
        {
            if (evt.entry.Id == "monthly_sign_in")
            {
                ShowDialog();
            }
        });
    }

    ZMainMonthlySignInDialog ShowDialog()
    {
        // The cast result is null when PushDialogIfNotExist returns nothing of this type, and Init
        // is then skipped; a null return is passed on to the pop trigger.
        ZMainMonthlySignInDialog dialog = Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Monthly_Login_Dialog") as ZMainMonthlySignInDialog;
        if (dialog != null)
        {
            dialog.Init();
        }
        return dialog;
    }

    bool MonthlySignIn()
    {
        DateTime nowTime = ZTimeUtils.GetNormalRefreshTime();
        ZMonthlySignInData monthlySignInData = Singleton<FennoDorRuntime>.Instance.userData.monthlySignInData;

        // Each day of the month can be claimed once; a repeat call returns false with no events
        // sent.
        bool isDayClaimed = monthlySignInData.IsDayClaimed(nowTime.Day);
        if (isDayClaimed)
        {
            return false;
        }

        ZTableMonthlySignIn.Entry cfg = FennoDorTableTools.GetMonthlySignInCfg(nowTime.Year, nowTime.Month);

        // Table days are zero-based, so the 15th uses index 14.
        int itemId = cfg.GetDayItemIdByIndex((nowTime.Day - 1));
        int itemNum = cfg.GetDayItemNumByIndex((nowTime.Day - 1));

        ZTableItem.Entry itemInfo = ZTableManager.Instance.GetItemByID(itemId);
        // Resource sync is paused for the item's subtype before the item is added.
        GetEventComp().Send(GameEvents.UserResSyncPause.Create(ZUserDataUtils.GetSubType(itemInfo)));

        GetEventComp().Send(GameEvents.UserAddItem.Create(itemId, itemNum, "monthly"));
        monthlySignInData.SetClaimedFlag();

        GetEventComp().Send(GameEvents.MonthlySignInDataClaimed.Create(nowTime.Day, itemId));

        int taskId = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.MonthlySignIn).Id;
        GetEventComp().Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(taskId), 1));

        // The reward is logged as "itemId_itemNum", for example "5_20". The count is read after
        // SetClaimedFlag, so it includes today's claim.
        GetEventComp().Send(GameEvents.ZGB_SendMonthlyBi.Create(ZTimeUtils.GetServerUTCTime(), itemId.ToString() + "_" + itemNum.ToString(), monthlySignInData.ClaimedCount()));
        GetEventComp().Send(GameEvents.PlaySound.Create("ui_monthly", 1f, null));

        return true;
    }

    bool ClaimMonthlySignInBonus()
    {
        DateTime nowTime = ZTimeUtils.GetNormalRefreshTime();
        ZTableMonthlySignIn.Entry cfg = FennoDorTableTools.GetMonthlySignInCfg(nowTime.Year, nowTime.Month);

        int monthlyItemId = cfg.MonthlyItemId;
        int monthlyItemNum = cfg.MonthlyItemNum;

        ZMonthlySignInData monthlySignInData = Singleton<FennoDorRuntime>.Instance.userData.monthlySignInData;
        // Once the bonus is claimed, later calls in the same month return false.
        bool isBonusClaimed = monthlySignInData.MonthlyBonusClaimed();
        if (isBonusClaimed)
        {
            return false;
        }

        ZTableMonthlySignIn.Entry monthlyCfg = FennoDorTableTools.GetMonthlySignInCfg(nowTime.Year, nowTime.Month);
        int claimedCount = monthlySignInData.ClaimedCount();
        // The bonus needs at least MinSignInTimes claimed days; with a minimum of 20, a count of
        // 19 returns false and grants nothing.
        if (claimedCount >= monthlyCfg.MinSignInTimes)
        {
            ZTableItem.Entry itemInfo = ZTableManager.Instance.GetItemByID(monthlyItemId);
            bool isFurnitureItem = (ZUserDataUtils.GetSubType(itemInfo) == ZUserData.ItemType.FURNITURE);
            // Only furniture rewards pause resource sync and, after the bonus is recorded, open
            // the reward dialog with the table's icon; other items are simply added.
            if (isFurnitureItem)
            {
                GetEventComp().Send(GameEvents.UserResSyncPause.Create(ZUserDataUtils.GetSubType(itemInfo)));
            }
            GetEventComp().Send(GameEvents.UserAddItem.Create(monthlyItemId, monthlyItemNum, "monthly"));
            monthlySignInData.ClaimMonthlyBonus();
            GetEventComp().Send(GameEvents.MonthlySignInBonusClaimed.Create(monthlyItemId));

            GetEventComp().Send(GameEvents.ZGB_SendMonthlyRewardBi.Create(monthlyItemId.ToString() + "_" + monthlyItemNum.ToString()));

            if (isFurnitureItem)
            {
                ZMainMonthlyRewardDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Monthly_Reward_Dialog") as ZMainMonthlyRewardDialog;
                dialog.Init(monthlyItemId, cfg.MonthlyItemIcon, false);
            }
            return true;
        }
        return false;
    }
}
