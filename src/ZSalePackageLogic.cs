/*
 * Runs the festival sale package: opening its dialog, buying it with in-game currency, and handing
 * out its up to five items with fly-in animations. Manual and automatic opens both wait for
 * festival resources. Automatic pops also need a network, an active festival, no recorded pop date
 * for this festival and stock left, and they record today's date when they pass. _dlg holds the
 * open dialog until the close event, and the purchase flow uses it as the fly start point and
 * closes it. Buying debits currency, records the package, grants items at once and returns a
 * paused DOTween sequence that plays the reward animations when the success dialog calls back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZJson;
using GameEvents;

using DG.Tweening;

public class ZSalePackageLogic : ZLogicBase
{
    /// <summary>
    /// Set by ShowDialog and cleared in OnDialogClose; null while no sale dialog is open.
    /// </summary>
    private ZMainSalePackageDialog _dlg;
    /// <summary>
    /// Reread from PlayerPrefs on each pop request, so a date written by an earlier pop is seen.
    /// </summary>
    private int _lastShowDialogDate;
    /// <summary>
    /// Formatted with the running festival id, so each festival keeps its own pop date.
    /// </summary>
    private const string ShownKey = "sale_package_pop_date_for {0}";
    
    public ZSalePackageLogic()
    {
    }

    private string GetFestivalShownKey()
    {
        return string.Format(ShownKey, ZFestivalHelper.CurrentRunningFestival);
    }

    protected override void registerEvents()
    {
        var comp = GetEventComp();

        comp.Listen<SalePackShowDialog>(OnTryShowDialog);
        comp.Listen<SalePackDialogClosed>(OnDialogClose);
        comp.Listen<SalePackBuy>(OnBuySalePack);

        comp.Listen<TryPopDialog>(OnTryPopDialog);
        comp.Listen<OpenDialogIfPackageIsOnSale>(OnCheckSalePackage);
        // Any completed IAP purchase, not only this pack, raises a state change.
        comp.Listen<IAP_PurchaseSuccessFinal>((evt) =>
        {
            comp.Send(SalePackageStateChanged.Create());
        });
    }

    void OnCheckSalePackage(OpenDialogIfPackageIsOnSale e)
    {
        var pack = ZSalePackageHelper.GetCurrentSalePackage();

        // Opens only if the requested id is the package currently on sale; otherwise it shows the
        // time-over tip.
        if (pack == null || pack.Id != e.packId)
        {
            Singleton<ZEventManager>.Instance.Send(PromptShowTip.Create(
                Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_PACK_TIME_OVER")));
            return;
        }

        // A null event makes the dialog open with lackOfCurrency false.
        OnTryShowDialog(null);
    }

    void OnTryShowDialog(SalePackShowDialog e)
    {
        // The network check comes first, so an offline player sees the network error even when the
        // festival has ended.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GetEventComp().Send(PromptShowTip.Create(GameUtils.Localization("TID_CODE_NETWORK_ERROR")));
            return;
        }

        if (!ZFestivalHelper.FestivalActive)
        {
            Singleton<ZEventManager>.Instance.Send(PromptShowTip.Create(
                Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_PACK_TIME_OVER")));
            return;
        }

        GetEventComp().Send(LoadFesivalResAndDo.Create(success =>
        {
            if (success)
            {
                if (e != null)
                {
                    ShowDialog(e.lackOfCurrency);
                }
                else
                {
                    ShowDialog(false);
                }
            }
            else
            {
                GameUtils.Prompt("TID_CODE_FESTIVAL_RES_DOWNLOADING");
            }
        }));
    }

    void OnTryPopDialog(TryPopDialog evt)
    {
        if (evt.eventType != ZPopDialogLogic.PopEvent.sale_package)
        {
            return;
        }

        _lastShowDialogDate = PlayerPrefs.GetInt(GetFestivalShownKey(), 0);
        var comp = GetEventComp();

        comp.Send(LoadFesivalResAndDo.Create(
            success =>
            {
                // The requester is answered exactly once, with the dialog or with null, including
                // when resources fail to load.
                if (success)
                {
                    if (ShouldShowDialog())
                    {
                        evt.trigger(ShowDialog(false));
                    }
                    else
                    {
                        evt.trigger(null);
                    }
                }
                else
                {
                    evt.trigger(null);
                }
            }));
    }

    bool ShouldShowDialog()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }

        if (!ZFestivalHelper.FestivalActive)
        {
            return false;
        }

        // Any stored date for this festival blocks automatic pops for the rest of that festival.
        if (_lastShowDialogDate != 0)
        {
            return false;
        }

        if (ZSalePackageHelper.IsSalePackageSoldOut())
        {
            return false;
        }

        // The date is recorded before the dialog is pushed, so it is kept even if the push yields
        // no dialog.
        PlayerPrefs.SetInt(GetFestivalShownKey(), ZTimeUtils.TimeToDateInt(System.DateTime.Now));
        return true;
    }

    ZMainSalePackageDialog ShowDialog(bool lackOfCurrency)
    {
        // Sends a pack-pop event tagged "sale_pack" before the dialog is pushed.
        Singleton<ZEventManager>.Instance.Send(GameEvents.ZGB_SendPackPop.Create("sale_pack"));

        _dlg = Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Sale_Package_Dialog") as ZMainSalePackageDialog;

        if (_dlg != null)
        {
            _dlg.Init(lackOfCurrency);
            // The main UI and room UIs are hidden only when a dialog opened; OnDialogClose shows
            // them again.
            GetEventComp().Send(HideMainDialogUIFor.Create(true));
            GetEventComp().Send(HideAllRoomUis.Create());
        }
        return _dlg;
    }

    void OnDialogClose(SalePackDialogClosed evt)
    {
        GetEventComp().Send(ShowMainDialogUIFor.Create(true));
        GetEventComp().Send(UpdateAllRoomUis.Create());
        _dlg = null;
    }

    void OnBuySalePack(SalePackBuy evt)
    {
        var id = evt.Id;
        var entry = ZTableManager.Instance.GetSalePackageByID(id);
        if (entry == null)
        {
            Debug.LogError("Sale Package id not found");
            return;
        }
        // Any earlier purchase of this package blocks buying it again.
        var purchaseCount = FennoDorTableTools.GetPurchaseCout(entry);

        if (purchaseCount > 0)
        {
            Debug.LogError("Sale Package already buy :" + purchaseCount);
            return;
        }

        var currencyId = entry.CurrencyId;

        var currencyEntry = ZTableManager.Instance.GetItemByID(currencyId);
        if (currencyEntry == null)
        {
            Debug.LogError("Sale Package currency id not found");
            return;
        }

        var currencyType = ZUserDataUtils.GetSubType(currencyEntry);

        var comp = GetEventComp();
        // protect main dialog from interrupting
        comp.Send(ZGH_ProtectMainDialogFromInterrupting.Create(true));

        // Checks and deducts CurrencyNum of the package's currency type. The callback reports
        // whether the deduction happened.
        comp.Send(UserCheckAndCostItem.Create(
            currencyType, entry.CurrencyNum,
            success =>
            {
                //success
                if (success)
                {
                    Debug.Log("buy success");
                    // Records the purchase and raises a state change before the items are granted.
                    BuyPackage(entry);
                    var iapEntry = ZTableManager.Instance.GetIapStoreByID(entry.IapPckId);
                    if (iapEntry == null)
                    {
                        Debug.LogErrorFormat("cant find iap package {0} with this salepackage {1}", entry.IapPckId, entry.Id);
                    }
                    else
                    {
                        // Status is 1 if the linked IAP product has been bought at least once,
                        // otherwise 0.
                        int status = FennoDorTableTools.GetPurchaseCount(iapEntry) > 0 ? 1 : 0;
                        comp.Send(ZGB_SalePackageBuy.Create(entry.Id, status));                        
                        Debug.Log("===iap status check buy count:" + FennoDorTableTools.GetPurchaseCount(iapEntry) + "status:" + status);
                    }
                    List<ZCommonPurchaseSuccessDialog.ZRewardData> rewardList;
                    // Items are credited inside this call; the returned sequence is paused so the
                    // reward flies can play later.
                    Sequence seq = GiveProductAndCreateAnimation(entry, out rewardList);
                    //Do the fly and can remove all
                    comp.Send(FlyUserResourceAnim.Create(
                        currencyEntry.Id,
                        _dlg != null
                            ? (Vector3)_dlg.commonItem.GetBuyButtonWorldPos()
                            : (Vector3)ZUserDataUtils.GetAddItemPosOffset(0),
                        entry.CurrencyNum,
                        () =>
                        {
                            comp.Send(SalePackageCostMoneySuccess.Create());
                            //close me and popup success dialog
                            this.Delay(0.3f, () =>
                            {
                                if (_dlg != null)
                                {
                                    _dlg.OnClose();
                                }


                                comp.Send(ZGH_ProtectMainDialogFromInterrupting.Create(false));

                                var successDlg = Singleton<ZUIManager>
                                    .Instance.PushDialog("Main_Purchase_Success_Fur_Dialog", null) as ZCommonPurchaseSuccessDialog;

                                if (successDlg != null)
                                {
                                    // The success dialog's callback restarts the paused sequence
                                    // to play the reward flies.
                                    successDlg.Init(rewardList, entry.CurrencyPckTitle, () =>
                                    {
                                        seq.Restart();
                                    });
                                }
                                else
                                {
                                    Debug.LogError("can't find dialog Main_Purchase_Success_Fur_Dialog");
                                }
                            });
                        }, true));

                }
                else
                {
                    // A failed or refused cost only releases protection; nothing is granted.
                    comp.Send(ZGH_ProtectMainDialogFromInterrupting.Create(false));
                }
            },
            "sale_package")
        );

    }

    void BuyPackage(ZTableSalePackage.Entry entry)
    {
        Singleton<FennoDorRuntime>.Instance
            .UserData.salePackageData.BuyPackage(entry.Id);

        GetEventComp().Send(SalePackageStateChanged.Create());
    }


    Sequence GiveProductAndCreateAnimation(ZTableSalePackage.Entry entry, out List<ZCommonPurchaseSuccessDialog.ZRewardData> rewardList)
    {
        // The initial 0.3 interval delays the first reward fly after Restart.
        var s = DOTween.Sequence();
        s.AppendInterval(0.3f);
        float delayGap = 0.1f;
        // Shared by every callback and incremented as each one runs, so flies take offset slots 0,
        // 1, 2 in play order. If items 0 and 2 exist and item 1 is skipped, they get slots 0 and
        // 1.
        int offsetIndex = 0;
        rewardList = new List<ZCommonPurchaseSuccessDialog.ZRewardData>();
        var comp = GetEventComp();
        // A package has up to five item slots; an id of 0 or a count of 0 or less leaves a slot
        // empty.
        for (int index = 0; index < 5; ++index)
        {
            var id = entry.GetItemIdByIndex(index);
            var num = entry.GetItemNumByIndex(index);
            if (id == 0 || num <= 0)
                continue;
            var itemEntry = ZTableManager.Instance.GetItemByID(id);

            if (itemEntry == null)
            {
                Debug.LogError("item cant find");
                continue;
            }
            // Added to the reward list before the type checks, so a booster skipped below still
            // appears in the success dialog.
            rewardList.Add(new ZCommonPurchaseSuccessDialog.ZRewardData(itemEntry, num));
            
            var userItemType = ZUserDataUtils.GetSubType(itemEntry);
            Debug.Log("[ZSalePackLogic]sale package need to add  " + itemEntry.Type);

            // Unlimited energy extends the timestamp directly by num instead of going through
            // UserAddItem.
            if (userItemType == ZUserData.ItemType.UNLIMITED_ENERGY)
            {
                Debug.Log("add energy");

                Singleton<FennoDorRuntime>.Instance
                    .UserData.energyData.IncreaseUnlimitedTimeStamp(num);

                s.AppendCallback(() =>
                {
                    var currentIndex = offsetIndex;
                    ++offsetIndex;
                    int unlimitedItemEntryId = FennoDorTableTools.GetItemIdOfType(ZUserData.ItemType.UNLIMITED_ENERGY);
                    comp.Send(FlyUserResourceAnim.Create(unlimitedItemEntryId,
                    ZUserDataUtils.GetAddItemPosOffset(currentIndex), num, null, false));
                });
                //get unlimitedEnergy use another interface
                s.AppendInterval(delayGap);


            }
            else if (userItemType == ZUserData.ItemType.BOOSTER)
            {
                // Boosters are looked up by the item's TypeParam, and a missing booster grants
                // nothing.
                var boosterEntry = ZTableManager.Instance.GetBoosterByID(itemEntry.TypeParam);
                if (boosterEntry == null)
                {
                    Debug.Log("[ZSalePackLogic]cant find booster:" + itemEntry.TypeParam);
                    continue;
                }

                Singleton<FennoDorRuntime>.Instance.UserData
                    .m3UserData.AddBoosterCount(itemEntry.TypeParam, num);

                s.AppendCallback(() =>
                {
                    var currentIndex = offsetIndex;
                    ++offsetIndex;
                    int boosterItemId = FennoDorTableTools.GetItemId(ZUserData.ItemType.BOOSTER, itemEntry.TypeParam);
                    comp.Send(FlyUserResourceAnim.Create(boosterItemId,
                    ZUserDataUtils.GetAddItemPosOffset(currentIndex), num, null, false));
                });
                s.AppendInterval(delayGap);
            }
            else if (string.IsNullOrEmpty(itemEntry.TypeParam) || itemEntry.TypeParam == "0")
            {
                // Resource sync for this type is paused before the add. The fly's completion sends
                // UserResSyncAnim for the same type.
                comp.Send(UserResSyncPause.Create(userItemType));
                comp.Send(UserAddItem.Create(userItemType, num, "sale_package", false));

                s.AppendCallback(() =>
                {
                    comp.Send(PlaySound.Create("ui_purchase", 1f, null, false));
                    var currentIndex = offsetIndex;
                    ++offsetIndex;
                    int itemIdOfType = FennoDorTableTools.GetItemIdOfType(userItemType);
                    comp.Send(FlyUserResourceAnim.Create(
                        itemIdOfType,
                        ZUserDataUtils.GetAddItemPosOffset(currentIndex),
                        num, () =>
                        {
                            comp.Send(UserResSyncAnim.Create<LabelUpdateAnimCommon>(userItemType, true));
                        }, false));
                });
                s.AppendInterval(delayGap);
            }
            else
            {
                comp.Send(UserResSyncPause.Create(userItemType));
                comp.Send(UserAddItem.Create(itemEntry.Id, num, "sale_package", false));
                s.AppendCallback(() =>
                {
                    comp.Send(PlaySound.Create("ui_purchase", 1f, null, false));
                    var currentIndex = offsetIndex;
                    ++offsetIndex;
                    comp.Send(FlyUserResourceAnim.Create(
                        itemEntry.Id,
                        ZUserDataUtils.GetAddItemPosOffset(currentIndex),
                        num, () =>
                        {
                            comp.Send(UserResSyncAnim.Create<LabelUpdateAnimCommon>(userItemType, true));
                        }, false));
                });
                s.AppendInterval(delayGap);
            }
        }
        // Paused so nothing plays until the success dialog calls Restart.
        s.Pause();
        return s;
    }
}
