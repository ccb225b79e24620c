/*
 * Fills a dialog with one pack offer and two gem offers from the store table, each chosen by its
 * remove-ads order. It also offers a way to go to the shop dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZMainRemoveAdDialog : FennoDorDialogBase
{
    private const int NUMBER_OF_GEM_ITEMS = 2;

    public ZShopPackItem _packItem;
    public ZShopGemItem[] _gemItems = new ZShopGemItem[NUMBER_OF_GEM_ITEMS];

    public void Init()
    {
        List<ZTableIapStore.Entry> entries = ZTableManager.Instance.GetIapStore().entries;
        // With no store rows, none of the offer slots is initialized.
        if (entries == null || entries.Count == 0)
        {
            return;
        }

        // A pack qualifies when its slot-0 order is nonzero and time is left on it. A beginner
        // pack also needs a purchase count of zero.
        var packs = entries.FindAll(item => item.GetRemoveAdsOrderByIndex(0) != 0 && FennoDorTableTools.GetPackLeftTime(item) > 0 
                                                                                   && ((item.Type == "beginner" && FennoDorTableTools.GetPurchaseCount(item) == 0) || item.Type != "beginner"));
        if(packs.Count > 0)
        {
            // Sorts ascending, so the lowest order is shown. Example: for orders 3 and 1, 3-1=2 is
            // positive, so the row with order 1 comes first.
            packs.Sort((lhs, rhs) => { return lhs.GetRemoveAdsOrderByIndex(0) - rhs.GetRemoveAdsOrderByIndex(0); });
            _packItem.Init(packs[0], this, "pop_up");
        }

        var gems = entries.FindAll(item => item.GetRemoveAdsOrderByIndex(1) != 0);

        // Needs at least two gem rows. With one or none, both gem slots stay uninitialized.
        if (gems.Count > NUMBER_OF_GEM_ITEMS-1)
        {
            gems.Sort((lhs, rhs) => { return lhs.GetRemoveAdsOrderByIndex(1) - rhs.GetRemoveAdsOrderByIndex(1); });
            _gemItems[0].Init(gems[0], this, "pop_up");
            _gemItems[1].Init(gems[1], this, "pop_up");
        }
    }

    public void OnShop()
    {
        // The shop dialog is pushed only inside the pop callback, after this dialog has been
        // popped.
        Singleton<ZUIManager>.Instance.PopDialog(this, () =>
        {
            var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Shop_Dialog", null) as ZMainShopDialog;
            dialog.SetSlot("pop_up");
        });
    }
}
