/*
 * Controls an extra Halloween sale pack offer and decides when its dialog opens. Buying the
 * Halloween festival's pack marks the extra sale valid on the user data and asks the UI to refresh
 * its button, unless the festival room is fully decorated. Automatic pop requests wait for
 * festival resources, run ShouldShowDialog, and hand the dialog or null back through the request's
 * trigger. Explicit show requests only wait for resources. The last-shown date is read from
 * PlayerPrefs only when events are registered.
 */
using UnityEngine;
using GameEvents;

namespace GameEvents
{
    public class RefreshHalloweenButton : FennoDorEventBase<RefreshHalloweenButton>
    {
        public RefreshHalloweenButton()
        {
        }
    }

    public class HalloweenExtraSalePackShowDialog : FennoDorEventBase<HalloweenExtraSalePackShowDialog>
    {
        public HalloweenExtraSalePackShowDialog()
        {
        }
    }
}

public class ZHalloweenExtraSalePackLogic : ZLogicBase
{
    /// <summary>
    /// Nonzero blocks automatic pops. It is loaded only in registerEvents, and ShouldShowDialog
    /// writes the pref but not this field, so a new date takes effect here only after the next
    /// registration.
    /// </summary>
    private int _lastShowDialogDate;
    private const string ShownKey = "Halloween_2018_extra_sale_package_pop_date";

    public ZHalloweenExtraSalePackLogic()
    {
    }

    protected override void registerEvents()
    {
        _lastShowDialogDate = PlayerPrefs.GetInt(ShownKey, 0);
        var comp = GetEventComp();

        comp.Listen<IAP_PurchaseSuccessFinal>((evt) =>
        {
            // Matches the purchased id against the IAP id of the Halloween festival's sale
            // package, whether or not that festival is running now.
            var fest = ZTableManager.Instance.GetFestivalByID("halloween_2018");
            var pack = ZTableManager.Instance.GetSalePackageByID(fest.SalePackageId);
            if (evt.id == pack.IapPckId)
            {
                RefreshSalePackTime();
            }
        }
        );

        comp.Listen<HalloweenExtraSalePackShowDialog>(OnTryShowDialog);

        comp.Listen<TryPopDialog>(OnTryPopDialog);
    }

    void RefreshSalePackTime()
    {
        // The valid flag is only set while Halloween is the running festival.
        if (!ZFestivalHelper.FestivalActive)
            return;

        if (ZFestivalHelper.CurrentRunningFestival != "halloween_2018")
            return;

        var user = Singleton<FennoDorRuntime>.Instance.UserData;
        var entry = ZTableManager.Instance.GetFestivalByID(ZFestivalHelper.CurrentRunningFestival);
        var festivalHouseEntry = ZTableManager.Instance.GetRoomByID(entry.FestivalRoomId);

        // If the festival room is missing from the table, the decoration check is skipped and the
        // flag is set anyway.
        if (festivalHouseEntry != null)
        {
            var roomData = user.ownedHouses.getUnlockedRoom(festivalHouseEntry);
            if (roomData != null && roomData.allDecorated)
                return;
        }

        user.halloWeenExtraSaleValid = true;
        GetEventComp().Send(RefreshHalloweenButton.Create());
    }

    void OnTryPopDialog(TryPopDialog evt)
    {
        if (evt.eventType != ZPopDialogLogic.PopEvent.halloween_currency_pack)
        {
            return;
        }

        var comp = GetEventComp();
        // The decision waits until festival resources load; their success is passed on as
        // resReady.
        comp.Send(LoadFesivalResAndDo.Create(
            success =>
            {
                if (ShouldShowDialog(success))
                {
                    // The requester is answered exactly once, with the dialog here or with null
                    // below.
                    evt.trigger(ShowDialog());
                }
                else
                {
                    evt.trigger(null);
                }
            }));
    }

    bool ShouldShowDialog(bool resReady)
    {
        if (!ZFestivalHelper.FestivalActive)
            return false;

        if (!resReady)
            return false;

        if (ZFestivalHelper.CurrentRunningFestival != "halloween_2018")
            return false;

        // Once any date is stored, the pack never pops automatically again.
        if (_lastShowDialogDate != 0)
            return false;

        if (!Singleton<FennoDorRuntime>.Instance.UserData.halloWeenExtraSaleValid)
            return false;

        bool bReturn = false;

        ZUserData user = Singleton<FennoDorRuntime>.Instance.UserData;
        long time = ZTimeUtils.GetLocalStableTime();
        ZTableFestival.Entry festivalEntry = ZTableManager.Instance.GetFestivalByID(ZFestivalHelper.CurrentRunningFestival);
        if (festivalEntry == null)
        {
            return false;
        }
        ZTableSalePackage.Entry salePackageEntry = ZTableManager.Instance.GetSalePackageByID(festivalEntry.SalePackageId);
        if (salePackageEntry == null)
        {
            return false;
        }
        ZTableIapStore.Entry iapStoreEntry = ZTableManager.Instance.GetIapStoreByID(salePackageEntry.IapPckId);
        if (iapStoreEntry == null)
        {
            return false;
        }
        // 28800 seconds is 8 hours. For example, bought at 1000, it pops once the stable time
        // passes 29800.
        int boughtTime = FennoDorTableTools.GetPurchaseBoughtTime(iapStoreEntry);
        if (boughtTime > 0 && (time > boughtTime + 28800))
        {
            // Either condition records today's date as a side effect of the check, and both may
            // write it.
            PlayerPrefs.SetInt(ShownKey, ZTimeUtils.TimeToDateInt(System.DateTime.Now));
            bReturn = true;
        }

        // The festival end date is taken at UTC midnight, moved 5 hours later, converted to local
        // time, then moved back 2 days. For example, an end of the 31st gives the 29th at 05:00
        // UTC in local time, and the pack pops once now is past that.
        var dateEnd = new System.DateTime(festivalEntry.EndYear, festivalEntry.EndMonth, festivalEntry.EndDay, 0, 0, 0, System.DateTimeKind.Utc);
        var dateTimeNow = ZTimeUtils.GetLocalStableDateTime();
        var dateEnd2 = dateEnd.AddHours(5);
        dateEnd = dateEnd2.ToLocalTime();
        dateEnd = dateEnd.AddDays(-2).ToLocalTime();
        if ((dateTimeNow - dateEnd).TotalSeconds > 0)
        {
            PlayerPrefs.SetInt(ShownKey, ZTimeUtils.TimeToDateInt(System.DateTime.Now));
            bReturn = true;
        }

        return bReturn;
    }

    ZMainHalloweenExtraSalePackageDialog ShowDialog()
    {
        Singleton<ZEventManager>.Instance.Send(GameEvents.ZGB_SendPackPop.Create("halloween_currency_2018"));

        // The `as` cast gives null if the pushed object is not this dialog type, so Init runs only
        // on a real dialog.
        var dialog = Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Festival_Halloween_Cur_Pck_Dailog") as ZMainHalloweenExtraSalePackageDialog;

        if (dialog != null)
        {
            dialog.Init();
        }
        return dialog;
    }

    void OnTryShowDialog(HalloweenExtraSalePackShowDialog e)
    {
        // Manual opening skips every ShouldShowDialog gate and records no date; it prompts if
        // resources are not ready.
        GetEventComp().Send(LoadFesivalResAndDo.Create(
        success =>
        {
            if (success)
            {
                ShowDialog();
            }
            else
            {
                GameUtils.Prompt("TID_CODE_FESTIVAL_RES_DOWNLOADING");
            }
        }));
    }
}
