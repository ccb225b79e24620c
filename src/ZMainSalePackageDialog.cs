/*
 * Popup that offers the running festival's sale package. Init finds the package row named by the
 * current festival, fills the common item, fills and shows the in-app purchase item only if the
 * row links to one, and places the row's decoration prefab under decorateRoot. A timed callback
 * keeps the remaining-time label in step with the festival clock. Start subscribes to events that
 * close the dialog after a verified purchase and hide the bought button after a money payment, and
 * OnClose announces the close through SalePackDialogClosed.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using GameEvents;

public class ZMainSalePackageDialog : FennoDorDialogBase
{
    public Button closeButton;
    public Transform decorateRoot;
    public ZSalePackageItem commonItem;
    public ZSalePackageIapItem iapItem;
    public Text txtLeft;
    public ZNonDrawingPressedButton uiGem;
    public ZNonDrawingPressedButton uiCoin;

    private bool _lackOfCurrency;

    void Start()
    {
        if (closeButton!= null)
        {
            closeButton.onClick.AddListener(OnClose);
        }

        GameUtils.ScheduleTimedCallback(gameObject, 1.0f, RefreshLeftTime);
        var evtComp = GetEventComp();

        evtComp.Listen<GameEvents.IAP_PurchaseVerified>((evt) =>
        {
            if (gameObject != null)
                OnClose();
        });

        evtComp.Listen<GameEvents.SalePackageCostMoneySuccess>((evt) =>
        {
            // Unity's overloaded equality reports a destroyed component as null, so an event
            // arriving after the dialog is destroyed is ignored.
            if (this == null)
            {
                return;
            }
            
            if (commonItem != null)
            {
                commonItem.boughtButton.gameObject.SetActive(false);
            }
        });
    }

    public void Init(bool lackOfCurrency)
    {
        _lackOfCurrency = lackOfCurrency;
        // Both item references are required; without either one, Init logs and stops before any
        // table lookup, leaving the dialog unfilled.
        if (commonItem == null)
        {
            Debug.LogError(this.GetType().Name + ":commonItem==null");
            return;
        }
        if (iapItem == null)
        {
            Debug.LogError(this.GetType().Name + ":iapItem==null");
            return;
        }

        isIgnoreMask = true;
        
        RefreshLeftTime();

        //commonItem
        var list = ZTableManager.Instance.GetSalePackage().entries;
        // More than one row is logged as an error but not rejected; the row is still picked by the
        // festival's SalePackageId below.
        if (list.Count > 1)
        {
            Debug.LogError("sale package table entry count :" + list.Count);
        }

        var curFestival = ZTableManager.Instance.GetFestivalByID(ZFestivalHelper.CurrentRunningFestival);

        // With no matching row Init stops here, so the purchase item, decoration and currency
        // controls are left untouched.
        var entry = list.Find(i => i.Id == curFestival.SalePackageId);
        if (entry == null)
        {
            Debug.LogError("cant find salepackage ");
            return;
        }
        commonItem.Init(entry);

        //iapItem
        var iapEntry = ZTableManager.Instance.GetIapStoreByID(entry.IapPckId);
        if (iapEntry == null) 
        {
            iapItem.gameObject.SetActive(false);
        }
        else
        {
            // The flag picks the tag: false gives "candy_pack", true gives "no_candy".
            iapItem.Init(iapEntry, _lackOfCurrency==false? "candy_pack" :"no_candy");
            iapItem.RefreshBg(entry);
            iapItem.gameObject.SetActive(true);
        }

        if (decorateRoot == null)
        {
            Debug.LogError(this.GetType().Name + ":decorateRoot==null");
        }
        else
        {
            //animation
            var dialogGo = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>(entry.DialogAnimation,true);
            if (dialogGo!=null)
            {
                dialogGo.transform.SetParent(decorateRoot);
                dialogGo.transform.localScale = Vector3.one;
                dialogGo.transform.rotation = Quaternion.identity;
                dialogGo.transform.localPosition = Vector3.zero;
            }
        }

        if (uiGem != null)
        {
            uiGem.gameObject.SetActive(true);
            // Pressing the gem or coin control plays the "button_press" clip and stops any other
            // clip on the same Animation.
            uiGem.pressedCallback = () => {
                var animation = uiGem.GetComponent<Animation>();
                if (animation != null)
                {
                    animation.Play("button_press", PlayMode.StopAll);
                }
            };
        }

        if (uiCoin != null)
        {
            uiCoin.gameObject.SetActive(true);
            uiCoin.pressedCallback = () =>
            {
                var animation = uiCoin.GetComponent<Animation>();
                if (animation != null)
                {
                    animation.Play("button_press", PlayMode.StopAll);
                }
            };
        }
    }

    public void OnGem()
    {
        // Opens the shop dialog and selects its "iap_shop" slot.
        var shopDlg = Singleton<ZUIManager>.Instance.PushDialog("Main_Shop_Dialog") as ZMainShopDialog;
        shopDlg.SetSlot("iap_shop");
    }

    public void OnCoin()
    {
        Singleton<ZUIManager>.Instance.PushDialog("Main_Get_Coin_Dialog");
    }

    public override void OnClose()
    {
        // The currency controls are hidden and the closed event is sent before the base close
        // runs.
        uiGem.gameObject.SetActive(false);
        uiCoin.gameObject.SetActive(false);
        GetEventComp().Send(GameEvents.SalePackDialogClosed.Create());

        base.OnClose();
    }

    bool RefreshLeftTime()
    {
        if (txtLeft == null)
        {
            return false;
        }

        if (!ZFestivalHelper.FestivalActive)
        {
            return true;
        }
        
        // Fractions are dropped, e.g. 3725.8 seconds left becomes 3725; if that equals the last
        // written value the label is not rebuilt, so the text changes at most once per whole
        // second.
        var secs = (int) ZFestivalHelper.CurrentRunningFestivalLeftSecs;
        if (secs == _lastRemainTime)
        {
            return false;
        }

        txtLeft.text =
            GameUtils.DurationToHMSOrDayHour(secs, "TID_CODE_WEEKLY_CH_TIME_SHOW", "TID_CODE_TIME_MORE_THAN_ONE_DAY");
        _lastRemainTime = secs;

        // Evaluates to false; the only path that returns true is the inactive-festival case above.
        return secs > 0 && false;
    }
    
    /// <summary>
    /// Starts at -1 so the first active refresh always writes the label.
    /// </summary>
    private int _lastRemainTime = -1;
}
