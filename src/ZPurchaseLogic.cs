using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Game side of in-app purchases. It starts ZIAP once a user is known, turns IAP_BuyProduct into a
/// store purchase of the iap_store row, and pays out a purchase only when ZIAP reports it verified
/// (IAP_PurchaseVerified): gems, boosters and unlimited energy through UserAddItem, and the buy in
/// ZUserIAPData, which makes the player a paid user (no ads when PurchaseRemoveAds is on).
/// </summary>
public class ZPurchaseLogic : ZLogicBase
{
    private const string ITEM_UNLIMITED_ENERGY = "unlimited_energy";

    protected override void registerEvents()
    {
        var ec = GetEventComp();

        ec.Listen<GameEvents.GameStart>(evt =>
        {
            InitIAP(Singleton<FennoDorRuntime>.Instance.userData.GetUserId());
        });
        ec.Listen<GameEvents.LoginFinished>(evt =>
        {
            InitIAP(Singleton<FennoDorRuntime>.Instance.userData.GetUserId());
        });
        ec.Listen<GameEvents.IAP_Init>(evt =>
        {
            InitIAP(evt.uid);
        });
        ec.Listen<GameEvents.IAP_SetUserId>(evt =>
        {
            if (Singleton<ZIAP>.Instance.CommonField != null)
            {
                Singleton<ZIAP>.Instance.SetUserId(evt.uid);
            }
        });
        ec.Listen<GameEvents.IAP_InitSuccess>(evt =>
        {
            Singleton<ZIAP>.Instance.IsIniting = false;
        });

        ec.Listen<GameEvents.IAP_BuyProduct>(evt =>
        {
            BuyProduct(evt.id, evt.slot);
        });
        ec.Listen<GameEvents.IAP_PurchaseVerified>(evt =>
        {
            OnPurchaseVerified(evt.productId, evt.tranId, evt.onExecuted);
        });

        // Nothing is granted on these; the queued payout was already dropped or kept by ZIAP.
        ec.Listen<GameEvents.IAP_PurchaseFailed>(evt =>
        {
            Debug.LogFormat("IAP >> purchase failed, prodId: {0}, reason: {1}", evt.productId, evt.reason);
        });
        ec.Listen<GameEvents.IAP_PurchaseVerifyFail>(evt =>
        {
            Debug.LogFormat("IAP >> verify failed, prodId: {0}, tranId: {1}, error: {2}", evt.productId, evt.transactionId, evt.error);
        });
        // The server could not be asked; buying the product again retries the verification.
        ec.Listen<GameEvents.IAP_PurchaseVerifyPending>(evt =>
        {
            GetEventComp().Send(GameEvents.PromptShowTip.Create(GameUtils.Localization("TID_CODE_NETWORK_ERROR")));
        });
        ec.Listen<GameEvents.IAP_RestoreTransaction_Success>(evt =>
        {
            GetEventComp().Send(GameEvents.PromptShowTip.Create(GameUtils.Localization("TID_CODE_RESTORE_PURCHASE_SUCCESS")));
        });
    }

    /// <summary>
    /// Starts the store once; later calls with another user id only move ZIAP to that user.
    /// </summary>
    private void InitIAP(string userId)
    {
        var iap = Singleton<ZIAP>.Instance;
        if (iap.IsIniting)
        {
            return;
        }
        if (iap.Initialized)
        {
            if (!string.IsNullOrEmpty(userId) && iap.CommonField.userId != userId)
            {
                iap.SetUserId(userId);
            }
            return;
        }

        iap.IsIniting = true;
        var commonField = new ZIAPCommonField(userId, FennoDorConfig.GameNameForIAP, FennoDorConfig.NativeVersion,
            FennoDorConfig.BuildEnv, FennoDorConfig.BuildNumber, FennoDorConfig.GooglePlayPublicKey);
        iap.Init(commonField, GetProductDefinitions());
    }

    /// <summary>
    /// Every iap_store row with an id for this platform; rows that can be restored are
    /// non-consumable.
    /// </summary>
    private List<ProductDefinition> GetProductDefinitions()
    {
        var defs = new List<ProductDefinition>();
        var ids = new HashSet<string>();
        foreach (var entry in ZTableManager.Instance.GetIapStore().entries)
        {
            string productId = entry.GetPlatformIdentifier();
            if (string.IsNullOrEmpty(productId) || !ids.Add(productId))
            {
                continue;
            }
            defs.Add(new ProductDefinition(productId, entry.Restore == 1 ? ProductType.NonConsumable : ProductType.Consumable));
        }
        return defs;
    }

    private void BuyProduct(int id, string slot)
    {
        var entry = ZTableManager.Instance.GetIapStoreByID(id);
        if (entry == null)
        {
            Debug.LogErrorFormat("IAP >> no iap_store row {0}", id);
            return;
        }
        // ZIAP throws when used before its store is up.
        if (!Singleton<ZIAP>.Instance.Initialized)
        {
            GetEventComp().Send(GameEvents.PromptShowTip.Create(GameUtils.Localization("TID_CODE_NETWORK_ERROR")));
            return;
        }

        string productId = entry.GetPlatformIdentifier();
        long gemBefore = Singleton<FennoDorRuntime>.Instance.userData.GetGems();
        var payout = new ZIAPGamePayout(productId, entry.Type, string.Empty, entry.GemNum, slot, entry.GemNum, gemBefore);
        Singleton<ZIAP>.Instance.Purchase(productId, slot, payout);
    }

    /// <summary>
    /// onExecuted(true) lets ZIAP log the purchase. A restorable row is paid out once only,
    /// since ZIAP verifies it again on every restore.
    /// </summary>
    private void OnPurchaseVerified(string productId, string tranId, System.Action<bool> onExecuted)
    {
        var entry = ZTableManager.Instance.GetIapStore().GetIapEntryByIdentifier(productId);
        var iapData = Singleton<FennoDorRuntime>.Instance.userData.iapData;
        if (entry == null || (entry.Restore == 1 && iapData.GetProductBuyCount(entry.Id) > 0))
        {
            if (onExecuted != null)
            {
                onExecuted(false);
            }
            return;
        }

        Debug.LogFormat("IAP >> pay out {0}, tranId: {1}", productId, tranId);
        GrantPayout(entry);
        iapData.BuyProduct(entry.Id);
        Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();

        if (onExecuted != null)
        {
            onExecuted(true);
        }
        GetEventComp().Send(GameEvents.IAP_PurchaseSuccessFinal.Create(entry.Id));
    }

    private void GrantPayout(ZTableIapStore.Entry entry)
    {
        var ec = GetEventComp();
        if (entry.GemNum > 0)
        {
            ec.Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.GEM, entry.GemNum, ZBiLogic.SLOT_IAP));
        }

        // Unlimited energy counts seconds; every other name is a booster id.
        var grants = new List<KeyValuePair<string, int>>();
        entry.ForAllBoosters((name, count) =>
        {
            if (count > 0)
            {
                grants.Add(new KeyValuePair<string, int>(name, count));
            }
        });
        foreach (var grant in grants)
        {
            if (grant.Key == ITEM_UNLIMITED_ENERGY)
            {
                ec.Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.UNLIMITED_ENERGY, grant.Value, ZBiLogic.SLOT_IAP));
                continue;
            }

            int itemId = FennoDorTableTools.GetItemId(ZUserData.ItemType.BOOSTER, grant.Key);
            if (itemId == 0)
            {
                Debug.LogErrorFormat("IAP >> no item for booster {0}", grant.Key);
                continue;
            }
            ec.Send(GameEvents.UserAddItem.Create(itemId, grant.Value, ZBiLogic.SLOT_IAP));
        }
    }
}
