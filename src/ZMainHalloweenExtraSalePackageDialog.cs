/*
 * A sale popup that shows two store packs and a countdown of the running festival's remaining
 * time. Start hooks up the close button, schedules RefreshLeftTime with 1f, and closes the dialog
 * when IAP_PurchaseSuccessFinal arrives. Init fills both pack items from the store table and
 * refreshes the countdown once. It stops early, leaving both items unfilled, if either item
 * reference is unset.
 */
using GameEvents;
using UnityEngine;
using UnityEngine.UI;

public class ZMainHalloweenExtraSalePackageDialog : FennoDorDialogBase
{
    public Button closeButton;
    public ZHalloweenSalePackageItem limitIapItem;
    public ZHalloweenSalePackageItem commonIapItem;

    public Text txtLeft;
    /// <summary>
    /// Last value written to txtLeft; it starts at -1 so the first refresh always writes.
    /// </summary>
    private int _lastRemainTime = -1;

    void Start()
    {
        if (closeButton != null)
        {
            closeButton.onClick.AddListener(OnClose);
        }

        GameUtils.ScheduleTimedCallback(gameObject, 1f, RefreshLeftTime);
        FennoDorEventComponent evtComp = GetEventComp();
        evtComp.Listen<IAP_PurchaseSuccessFinal>((evt) =>
        {
            OnClose();
        });
    }

    public void Init()
    {
        if (limitIapItem == null)
        {
            Debug.LogError(GetType().Name + ":limitIapItem==null");
            return;
        }
        if (commonIapItem == null)
        {
            Debug.LogError(GetType().Name + ":commonIapItem==null");
            return;
        }

        //设置礼包相关
        var limitIapPack = ZTableManager.Instance.GetIapStoreByID(20002);
        // A missing store row hides only that item; the other pack and the countdown still get set
        // up.
        if (limitIapPack != null)
        {
            limitIapItem.Init(limitIapPack, "pop_up");
        }
        else
        {
            Debug.LogError(GetType().Name + ":limitIapPack==null");
            limitIapItem.gameObject.SetActive(false);
        }

        var commonIapPack = ZTableManager.Instance.GetIapStoreByID(20003);
        if (commonIapPack != null)
        {
            commonIapItem.Init(commonIapPack, "pop_up");
        }
        else
        {
            Debug.LogError(GetType().Name + ":commonIapPack==null");
            commonIapItem.gameObject.SetActive(false);
        }
        RefreshLeftTime();
    }

    /// <summary>
    /// Adds nothing to the base close; the close button and the purchase listener both route here.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
    }

    private bool RefreshLeftTime()
    {
        if (txtLeft == null)return false;
        // Returns true, without touching the text, while no festival is active; every other path
        // returns false.
        if (!ZFestivalHelper.FestivalActive) return true;

        int hour = (int)ZFestivalHelper.CurrentRunningFestivalLeftSecs;

        // Skips formatting when the truncated value has not changed since the last write.
        if (hour == _lastRemainTime) return false;

        txtLeft.text = GameUtils.DurationToHMSOrDayHour(hour, "TID_CODE_WEEKLY_CH_TIME_SHOW", "TID_CODE_TIME_MORE_THAN_ONE_DAY");
        _lastRemainTime = hour;
        // Once the value reaches zero or below, the text is written one last time and the dialog
        // object is deactivated.
        if (hour > 0) return false;

        gameObject.SetActive(false);
        return false;
    }
}
