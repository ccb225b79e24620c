/*
 * Wraps Unity IAP for the game. Init loads locally saved payouts and starts store initialization,
 * and the store then calls back into OnInitialized, ProcessPurchase or the failure handlers. A
 * purchase goes from Purchase to the store, back through ProcessPurchase, and on to server
 * verification in VerifyProduct, whose verdict decides whether the reward is granted, the
 * transaction confirmed and its payout completed. Purchases stay pending with the store until that
 * verdict. Transactions whose verification is neither VALID nor INVALID are remembered for the
 * session, so a later Purchase of the same product reruns verification. Step analytics events are
 * sent at each stage, and price lookups fall back to the game's IAP table when store metadata is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameEvents;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Init passes this instance to UnityPurchasing.Initialize as the IStoreListener, so the store
/// invokes its OnInitialized, ProcessPurchase and failure callbacks.
/// </summary>
public class ZIAP : Singleton<ZIAP>, IStoreListener {
    public ZIAP() {
    }

    private void Awake() {
        // Keeps the object alive across scene loads, so store callbacks that arrive after a scene
        // change still reach this instance.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Replaced on every Init call, even when the instance is already initialized. SetUserId edits
    /// userId in place, so SetUserId needs Init to have run first.
    /// </summary>
    public ZIAPCommonField CommonField { get; private set; }

    public bool IsIniting { get; set; }

    /// <summary>
    /// Becomes true only in OnInitialized, not in Init, so Init returning true does not mean the
    /// store is ready. CheckIAPInited throws while this is false.
    /// </summary>
    public bool Initialized { get; private set; }

    /// <summary>
    /// Set when Purchase asks the store for a purchase and cleared by ProcessPurchase or
    /// OnPurchaseFailed. While it is set, Purchase returns without doing anything.
    /// </summary>
    public bool IsPurchasing {
        get {
            return _isPurchasing;
        }
    }

    public static string GenerateTrackNo() {
        // Joins the local time with a random int from 1 to int.MaxValue - 1, because Unity's
        // integer Range excludes the maximum. The time is formatted by ZTimeUtils.
        return string.Format("{0}_{1}", ZTimeUtils.GetLocalNowTime(), UnityEngine.Random.Range(1, int.MaxValue));
    }

    /// <summary>
    /// Pending payouts are stored per client id, so switching accounts reads a different file; the
    /// getter needs FennoDorRuntime userData to be available.
    /// </summary>
    private string PayoutsFilePath {
        // No separator sits between the prefix and the id, so client id 42 gives
        // persistentDataPath followed by "/payouts42".
        get { return Application.persistentDataPath + "/payouts" + Singleton<FennoDorRuntime>.Instance.userData.GetClientId(); }
    }

    /// <summary>
    /// Returns true on every path. The outcome of store initialization arrives later through
    /// OnInitialized or OnInitializeFailed.
    /// </summary>
    public bool Init(ZIAPCommonField commonField, List<ProductDefinition> productDefs) {
        UnityEngine.Debug.LogFormat("IAP >> ZIAP Init {0}", commonField.userId);
        CommonField = commonField;
        var userId = commonField.userId;
        // An already initialized instance keeps its store controller and its loaded payouts; only
        // CommonField has been replaced above.
        if (Initialized) {
            UnityEngine.Debug.LogFormat("IAP >> has already inited");
            return true;
        }

        // A null or empty user id registers no IAP user here; SetUserId can register one later.
        if (!string.IsNullOrEmpty(userId)) {
            Singleton<FennoDorNetwork>.Instance.RegisterIAPUser();
        }

        // Payouts are loaded before UnityPurchasing.Initialize because ProcessPurchase reads
        // _payouts and can be called by the store for unfinished transactions once initialization
        // completes.
        LoadPayouts();

        var module = StandardPurchasingModule.Instance();
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(module);
        UnityEngine.Debug.LogFormat("IAP >> SetPublicKey: {0}", commonField.googlePublicKey);
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(commonField.googlePublicKey);
        // Products come only from productDefs, not from a cloud catalog.
        builder.useCloudCatalog = false;

        builder.AddProducts(productDefs);
        UnityEngine.Debug.LogFormat("IAP >> UnityPurchasing.Initialize");
        UnityPurchasing.Initialize(this, builder);
        return true;
    }

    /// <summary>
    /// Rebuilds _payouts from the per-client file, or starts an empty set when no file exists. In
    /// both cases the current path is then stored on the set as FilePath.
    /// </summary>
    public void LoadPayouts() {
        if (File.Exists(PayoutsFilePath)) {
            try {
                var text = File.ReadAllText(PayoutsFilePath, System.Text.Encoding.UTF8);
                JSONObject json = JSONObject.Create(text);
                _payouts = ZIAPGamePayouts.FromJSON(json);

                UnityEngine.Debug.LogFormat("IAP >> LoadPayouts");
                // Each loaded payout is logged only outside the production build environment.
                if (FennoDorConfig.BuildEnv != "production") {
                    foreach (var payout in _payouts.List) {
                        UnityEngine.Debug.Log(payout.ToString());
                    }
                }
            }
            catch (Exception e) {
                // On a read or parse failure _payouts is reset to an empty set and the exception
                // is printed and rethrown. The FilePath assignment below is then skipped, and a
                // caller such as Init stops there.
                _payouts = new ZIAPGamePayouts();
                Console.WriteLine(e);
                throw;
            }
        }
        else {
            _payouts = new ZIAPGamePayouts();
        }

        _payouts.FilePath = PayoutsFilePath;
    }

    public void SavePayouts() {
        if (_payouts != null) {
            // Writes to the same per-client path. Does nothing until LoadPayouts has created
            // _payouts.
            _payouts.Save(PayoutsFilePath);
        }
    }

    // 结算user id改变
    public void SetUserId(string userId) {
        UnityEngine.Debug.LogFormat("IAP >> ZIAP SetUserId {0}", userId);
        // Dereferences CommonField, so Init must have set it first.
        CommonField.userId = userId;
        //重新向服务器注册一个iap　userId
        Singleton<FennoDorNetwork>.Instance.RegisterIAPUser();
    }

    /// <summary>
    /// Throws when the store is not initialized. Otherwise it returns silently if a purchase is in
    /// progress, the controller is missing, or productId matches no store-specific id. The optional
    /// payout is recorded before the store is asked, so a transaction id can later be attached to
    /// it.
    /// </summary>
    public void Purchase(string productId, string slot, ZIAPGamePayout payout = null) {
        CheckIAPInited();

        if (_isPurchasing) {
            UnityEngine.Debug.Log("IAP >> Please wait, purchase in progress");
            return;
        }

        if (_storeController == null) {
            UnityEngine.Debug.LogError("IAP >> Purchasing is not initialized");
            return;
        }

        if (_storeController.products.WithStoreSpecificID(productId) == null) {
            UnityEngine.Debug.LogError("IAP >> No product has id " + productId);
            return;
        } else {
            UnityEngine.Debug.LogFormat("IAP >> Purchase: {0}", productId);
            // Set before the retry check below. The retry path clears it again because no store
            // purchase is started there.
            _isPurchasing = true;
            if (payout != null) {
                _payouts.AddPayout(payout);
            }

            var product2 = _storeController.products.WithStoreSpecificID(productId);
            UnityEngine.Debug.LogFormat("IAP >> Purchase start: ava = {0}, hasR = {1}, r = {2}", product2.availableToPurchase, product2.hasReceipt, product2.receipt);
            // 验证失败的订单，再点击购买时多次验证
            if (product2.hasReceipt && !string.IsNullOrEmpty(product2.transactionID)
                                    && _verifyFailedTransactionsInThisSession.Contains(product2.transactionID)) {
                // A product that still holds a receipt whose transaction failed verification
                // earlier in this session is not bought again. The same transaction is bound to
                // the current payout and sent through verification, mirroring ProcessPurchase but
                // without a store callback.
                _isPurchasing = false;
                _payouts.SetTransIdForCurrentPayout(product2.transactionID, product2.definition.id);
                var payout2 = _payouts.GetPayoutByTransactionId(product2.transactionID);
                if (payout2 != null) {
                    // isFirst picks the step name: purchase_back for a first-time payout, and
                    // purchase_resume otherwise or when no payout is bound to the transaction.
                    if (payout2.isFirst) {
                        Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("purchase_back", product2.definition.id, product2.transactionID));
                    }
                    else {
                        Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("purchase_resume", product2.definition.id, product2.transactionID));
                    }
                }
                else {
                    Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("purchase_resume", product2.definition.id, product2.transactionID));
                }

                UnityEngine.Debug.LogFormat("IAP >> ProcessPurchase, tranId: {0}, prodId: {1}, type: {2}, hasReceipt: {3}", product2.transactionID, product2.definition.id,
                    product2.definition.type.ToString(), product2.hasReceipt);
                UnityEngine.Debug.LogFormat("IAP >> first purchase, prodId: {0}, type: {1}", product2.definition.id, product2.definition.type.ToString());
                ProcessUncompletedIAP(product2);
                GetEventComp().Send(IAP_Purchase_Success.Create(product2.definition.id));

                if (Application.platform == RuntimePlatform.Android) {
                    var entry = ZTableManager.Instance.GetIapStore().GetIapEntryByIdentifier(product2.definition.id);
                    if (entry.Restore == 1) {
                        // resume non consumable
                        UnityEngine.Debug.LogFormat("IAP >> ProcessPurchase Android NonConsumable, prodId: {0}", product2.definition.id);
                    }
                }

                UnityEngine.Debug.LogFormat("IAP >> ProcessPurchase Consumable, prodId: {0}", product2.definition.id);
            }
            else {
                // No transaction id exists yet, so the start step carries an empty string. The
                // result returns through ProcessPurchase or OnPurchaseFailed.
                Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("start", productId, string.Empty));
                _storeController.InitiatePurchase(_storeController.products.WithStoreSpecificID(productId), "ZIAPPayload");
            }
        }
    }

    public void RestorePurchase() {
        // Checks connectivity before initialization and shows a network error tip when offline.
        // Unlike Purchase, it logs instead of throwing when not initialized.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            GetEventComp().Send(PromptShowTip.Create(GameUtils.Localization("TID_CODE_NETWORK_ERROR")));
            return;
        }

        if (!Initialized) {
            UnityEngine.Debug.LogErrorFormat("IAP >> RestorePurchase, not inited!");
            return;
        }

        UnityEngine.Debug.LogFormat("IAP >> RestorePurchase");
        // print all non consumable purchased
        bool hasNonConsumable = false;
        // A product counts as restorable when its table entry has Restore equal to 1 and the store
        // reports a receipt for it. Entries whose platform id has no store product are skipped.
        var entries = ZTableManager.Instance.GetIapStore().entries;
        for (int i = 0; i < entries.Count; ++i) {
            var iapId = entries[i].GetPlatformIdentifier();
            var product = GetProductWithStoreSpecificID(iapId);
            if (product == null) {
                continue;
            }

            if (entries[i].Restore == 1 && product.hasReceipt) {
                hasNonConsumable = true;
                UnityEngine.Debug.LogFormat("IAP >> RestorePurchase, prodId: {0}, title: {1}, type: {2}, hasReceipt: {3}",
                    iapId, product.metadata.localizedTitle, product.definition.type, product.hasReceipt);
            }
        }

        if (!hasNonConsumable) {
            // This failure tip is shown on every platform when nothing restorable is found,
            // including before the iOS restore request below runs.
            GetEventComp().Send(PromptShowTip.Create(GameUtils.Localization("TID_CODE_RESTORE_CONNECTION_FAIL")));
        }

        // if device is android, execute immediately
        if (Application.platform == RuntimePlatform.Android) {
            // On Android no store request is made; success is reported straight from the scan
            // above.
            if (hasNonConsumable) {
                GetEventComp().Send(PromptShowTip.Create(GameUtils.Localization("TID_CODE_RESTORE_PURCHASE_SUCCESS")));
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            // On iOS the store restore runs asynchronously, and OnTransactionsRestored reports
            // when it finishes.
            _appleExtensions.RestoreTransactions(OnTransactionsRestored);
        }
    }

    public Product GetProductWithStoreSpecificID(string ID) {
        // Throws when not initialized and returns null when the controller is absent. For an
        // unknown id it logs an error before returning null.
        CheckIAPInited();
        if (_storeController == null) {
            return null;
        }

        var product = _storeController.products.WithStoreSpecificID(ID);
        if (product == null) {
            UnityEngine.Debug.LogError("No product found:" + ID);
        }

        return product;
    }

    public string GetLocalizedDisplayPriceWithStoreSpecificID(string ID) {
        CheckIAPInited();
        var product = GetProductWithStoreSpecificID(ID);

        // 这里做了一个特殊处理，如果没有获得当前平台的IAP的价格，显示ZTable里表的价格
        if (product == null || product.metadata == null || product.metadata.localizedPriceString == null) {
            ZTableIapStore.Entry entry = ZTableManager.Instance.GetIapStore().GetIapEntryByIdentifier(ID);
            if (entry != null) {
                // The table price is appended with its default string form, unlike
                // GetLocalizedPriceById, which formats it with F2.
                return "$" + entry.PurchaseDollar;
            }

            // With neither a store price nor a table entry, the display text is "0.0" without a
            // currency sign.
            return "0.0";
        }

        return product.metadata.localizedPriceString;
    }

    // IStoreListener methods
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Stores the controller and extensions and routes deferred purchases to OnDeferred.
        // Initialized is set before prices are cached and before IAP_InitSuccess is sent, so
        // listeners of that event can already call Purchase and the price getters.
        UnityEngine.Debug.Log("IAP >> OnInitialized");
        _storeController = controller;
        _extensions = extensions;
        _appleExtensions = extensions.GetExtension<IAppleExtensions>();
        _appleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        Initialized = true;

        InitLocalPrice(controller);

        GetEventComp().Send(IAP_InitSuccess.Create());
    }

    /// <summary>
    /// Caches each product's store metadata under its store-specific id for GetLocalizedPriceById.
    /// A later product with the same id replaces the earlier one.
    /// </summary>
    private void InitLocalPrice(IStoreController storeCtrl) {
        UnityEngine.Debug.Log("IAP >> Initialized, all product definitions.");

        foreach (var product in storeCtrl.products.all) {
            UnityEngine.Debug.LogFormat("IAP >> product definition: id: {0}, local price: {1}", product.definition.storeSpecificId, product.metadata.localizedPriceString);
            _localizedPriceMap[product.definition.storeSpecificId] = product.metadata;
        }
    }

    /// <summary>
    /// Returns the store's localized price string and writes the numeric price through the ref
    /// parameter. When the product is not cached, or its localized price is 0 or less, both values
    /// come from the table's PurchaseDollar; for example, 2.99 gives price 2.99 and "$" plus 2.99
    /// formatted with F2. An unknown table id returns an empty string and leaves price unchanged.
    /// </summary>
    public string GetLocalizedPriceById(int id, ref float price) {
        var entry = ZTableManager.Instance.GetIapStoreByID(id);
        if (entry != null) {
            var iapPriceId = entry.GetPlatformIdentifier();
            ProductMetadata metaData;
            if (_localizedPriceMap.TryGetValue(iapPriceId, out metaData)) {
                if (metaData.localizedPrice > 0) {
                    price = (float) metaData.localizedPrice;
                    return metaData.localizedPriceString;
                }
                else {
                    price = entry.PurchaseDollar;
                    return "$" + GameUtils.ToLocalizedString(price, "F2");
                }
            }
            else {
                price = entry.PurchaseDollar;
                return "$" + GameUtils.ToLocalizedString(price, "F2");
            }
        }
        else {
            return string.Empty;
        }
    }

    private void OnDeferred(Product item) {
        // Only logs. A deferred purchase leaves _isPurchasing unchanged until ProcessPurchase or
        // OnPurchaseFailed.
        UnityEngine.Debug.LogFormat("IAP >> Purchase deferred: {0}", item.definition.id);
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        // Only logs the reason. Initialized stays false, so methods guarded by CheckIAPInited keep
        // throwing.
        UnityEngine.Debug.Log("IAP >> OnInitializeFailed");
        switch (error) {
            case InitializationFailureReason.AppNotKnown:
                UnityEngine.Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                UnityEngine.Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                UnityEngine.Debug.Log("No products available for purchase!");
                break;
        }
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
        // Cancels the payout still waiting for a transaction id, clears the purchase flag and
        // reports the failure with the store-specific id, while success events use the definition
        // id.
        UnityEngine.Debug.Log("IAP >> Purchase failed: " + i.definition.id + " with reason: " + p);
        _payouts.CancelPayoutIfExist();

        _isPurchasing = false;
        GetEventComp().Send(IAP_PurchaseFailed.Create(i.definition.storeSpecificId, p));
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
        UnityEngine.Debug.LogFormat("IAP >> ProcessPurchase received");
        if (!e.purchasedProduct.availableToPurchase) {
            UnityEngine.Debug.LogError(string.Format("IAP >> Product is not availableToPurchase:{0} [{1}]", e.purchasedProduct.definition.id, e.purchasedProduct.definition.type));
            // Returning Complete here finishes the transaction with the store without verification
            // or payout binding, and it leaves _isPurchasing unchanged.
            return PurchaseProcessingResult.Complete;
        }

        _isPurchasing = false;

        var product = e.purchasedProduct;
        // Binds the payout added by Purchase to this transaction id, so the payout, track number
        // and isFirst can be looked up by transaction id from here on.
        _payouts.SetTransIdForCurrentPayout(product.transactionID, product.definition.id);
        var payout = _payouts.GetPayoutByTransactionId(product.transactionID);
        if (payout != null) {
            if (payout.isFirst) {
                Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("purchase_back", e.purchasedProduct.definition.id, product.transactionID));
            }
            else {
                Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("purchase_resume", e.purchasedProduct.definition.id, product.transactionID));
            }
        }
        else {
            Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("purchase_resume", e.purchasedProduct.definition.id, product.transactionID));
        }

        UnityEngine.Debug.LogFormat("IAP >> ProcessPurchase, tranId: {0}, prodId: {1}, type: {2}, hasReceipt: {3}", product.transactionID, e.purchasedProduct.definition.id,
            e.purchasedProduct.definition.type.ToString(), product.hasReceipt);
        UnityEngine.Debug.LogFormat("IAP >> first purchase, prodId: {0}, type: {1}", e.purchasedProduct.definition.id, e.purchasedProduct.definition.type.ToString());
        // Verification starts here, and the success event is sent right after, before any server
        // verdict arrives.
        ProcessUncompletedIAP(product);
        GetEventComp().Send(IAP_Purchase_Success.Create(e.purchasedProduct.definition.id));

        // Both branches return Pending, so the store keeps the transaction unconfirmed until
        // ConsumeProduct confirms it after a VALID or INVALID verdict.
        if (Application.platform == RuntimePlatform.Android) {
            var entry = ZTableManager.Instance.GetIapStore().GetIapEntryByIdentifier(e.purchasedProduct.definition.id);
            if (entry.Restore == 1) {
                // resume non consumable
                UnityEngine.Debug.LogFormat("IAP >> ProcessPurchase Android NonConsumable, prodId: {0}", e.purchasedProduct.definition.id);
                return PurchaseProcessingResult.Pending;
            }
        }

        UnityEngine.Debug.LogFormat("IAP >> ProcessPurchase Consumable, prodId: {0}", e.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Pending;
    }

    private void CheckIAPInited() {
        // Throws InvalidOperationException rather than logging, so callers such as Purchase and
        // the price getters fail before OnInitialized has run.
        if (!Initialized) {
            throw new InvalidOperationException("Try to use uninitizlied ZIAP, call ZIAP.Instance.Init first!");
        }
    }

    private ZIAPVerifier CreateVerifier(Product product, ZIAPGamePayout payout, Action<ZIAPServerVerifyResult, string> onFinish) {
        return ZIAPVerifier.Create(product, payout, onFinish);
    }

    private void OnTransactionsRestored(bool isOk) {
        // Sends the restore success event whatever isOk is; the result appears only in the log.
        UnityEngine.Debug.LogFormat("IAP >> Transactions restored with result: {0}", isOk);

        GetEventComp().Send(IAP_RestoreTransaction_Success.Create());
    }

    private void ConsumeProduct(string productId) {
        // Looks the product up by definition id, which is what VerifyProduct passes, and confirms
        // its pending purchase with the store. With no controller or no matching product, it only
        // logs.
        var ctrl = _storeController;
        if (ctrl == null) {
            UnityEngine.Debug.LogFormat("IAP >> consume product error, store has not initialized");
            return;
        }

        var product = ctrl.products.WithID(productId);
        if (product == null) {
            UnityEngine.Debug.LogFormat("IAP >> consume product error, prodId: {0}, not found in products", productId);
            return;
        }

        UnityEngine.Debug.LogFormat("IAP >> consume product, prodId: {0}", productId);
        ctrl.ConfirmPendingPurchase(product);
    }

    private void ProcessUncompletedIAP(Product product) {
        // The track number and isFirst are read only for the log line; verification is started for
        // every product regardless.
        var trackNo = _payouts.GetTrackNoByTransactionId(product.transactionID);
        var isFirst = _payouts.GetIsFirstByTransactionId(product.transactionID);

        UnityEngine.Debug.LogFormat("IAP >> ProcessUncompletedIAP, try process IAP start: trackNo: {0}, tranId: {1}, isFirst: {2}, status: {3}",
            trackNo, product.transactionID, isFirst, "null");

        if (product.definition.type == ProductType.NonConsumable) {
            UnityEngine.Debug.LogFormat("IAP >> verify NonConsumable: prodId: {0}, tranId: {1}", product.definition.id, product.transactionID);
        }

        VerifyProduct(product);
    }

    private void VerifyProduct(Product product) {
        // Sends verify_request, then gives the product and the payout bound to its transaction to
        // a verifier whose callback applies the verdict.
        Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("verify_request", product.definition.id, product.transactionID));
        var onVerifyFinished = new Action<ZIAPServerVerifyResult, string>((result, resp) => {
            Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("verify_result", product.definition.id, product.transactionID));
            UnityEngine.Debug.LogFormat("IAP >> onVerifyFinished, result: {0}", result);
            if (result == ZIAPServerVerifyResult.VALID) {
                // A VALID non-consumable is reported as verified with an empty callback and is not
                // executed, consumed or completed, so its transaction stays pending with the
                // store.
                if (product.definition.type == ProductType.NonConsumable) {
                    GetEventComp().Send(IAP_PurchaseVerified.Create(product.definition.id, product.transactionID, isOk => { }));
                    if (_verifyFailedTransactionsInThisSession.Contains(product.transactionID)) {
                        _verifyFailedTransactionsInThisSession.Remove(product.transactionID);
                    }

                    return;
                }

                // ConsumedTransactions stops a second grant: an already recorded transaction sends
                // duplicated but is still consumed and completed. The grant runs before the id is
                // recorded, so an exception in ExecuteProduct leaves the id unrecorded and the
                // purchase unconsumed.
                if (!Singleton<FennoDorRuntime>.Instance.userData.ConsumedTransactions.Contains(product.transactionID)) {
                    ExecuteProduct(product, resp);
                    Singleton<FennoDorRuntime>.Instance.userData.AddTransaction(product.transactionID);
                    Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("executed", product.definition.id, product.transactionID));
                }
                else {
                    Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("duplicated", product.definition.id, product.transactionID));
                }

                ConsumeProduct(product.definition.id);
                Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("consume_valid", product.definition.id, product.transactionID));
                _payouts.CompletePayout(product.transactionID);
                if (_verifyFailedTransactionsInThisSession.Contains(product.transactionID)) {
                    _verifyFailedTransactionsInThisSession.Remove(product.transactionID);
                }
            }
            else if (result == ZIAPServerVerifyResult.INVALID) {
                // An INVALID verdict also consumes the purchase and completes its payout, closing
                // the transaction without granting anything.
                ConsumeProduct(product.definition.id);
                Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("consume_invalid", product.definition.id, product.transactionID));
                _payouts.CompletePayout(product.transactionID);
                GetEventComp().Send(IAP_PurchaseVerifyFail.Create(product.transactionID, product.definition.id, resp));
                if (_verifyFailedTransactionsInThisSession.Contains(product.transactionID)) {
                    _verifyFailedTransactionsInThisSession.Remove(product.transactionID);
                }
            }
            else { // verify failed
                // Any other verdict leaves the purchase pending and records the transaction, so
                // the next Purchase call for this product reruns verification instead of buying
                // again.
                Singleton<ZEventManager>.Instance.Send(ZGB_SendIapStepBi.Create("verify_unknown", product.definition.id, product.transactionID));
                GetEventComp().Send(IAP_PurchaseVerifyPending.Create(product.transactionID, product.definition.id, resp));
                if (!_verifyFailedTransactionsInThisSession.Contains(product.transactionID)) {
                    _verifyFailedTransactionsInThisSession.Add(product.transactionID);
                }
            }
        });

        UnityEngine.Debug.LogFormat("IAP >> start server verify receipt. tranId: {0}", product.transactionID);
        // The payout may be null when no payout was bound to this transaction.
        CreateVerifier(product, _payouts.GetPayoutByTransactionId(product.transactionID), onVerifyFinished).Verify();
    }

    private bool ExecuteProduct(Product product, string resp) {
        // Parses the server response for the is_sandbox flag and rethrows on parse errors. It then
        // asks listeners to grant the product through IAP_PurchaseVerified, and LogIap runs only
        // if the listener's callback reports success. It always returns true, and VerifyProduct
        // ignores the result.
        CheckIAPInited();

        var tranId = product.transactionID;
        var prodId = product.definition.id;
        var isSandbox = false;

        JSONObject json;
        try {
            json = JSONObject.Create(resp);
            json.GetField(ref isSandbox, "is_sandbox");
        }
        catch (Exception e) {
            Console.WriteLine(e);
            throw;
        }

        var onExecuted = new Action<bool>(isOk => {
            UnityEngine.Debug.LogFormat("IAP >> ExecuteProduct.onExecuted, isOk: {0}, tranId: {1}, resp: {2}", isOk, product.transactionID, resp);
            if (!isOk) {
                return;
            }

            LogIap(product, isSandbox);
        });
        UnityEngine.Debug.LogFormat("IAP >> Start ExecuteProduct, tranId: {0}", product.transactionID);
        GetEventComp().Send(IAP_PurchaseVerified.Create(prodId, tranId, onExecuted));
        return true;
    }

    private void LogIap(Product product, bool isSandbox) {
        // Sends the purchase log and BI events with the table's dollar price only when a payout is
        // still bound to the transaction; without one, nothing is sent.
        var entry = ZTableManager.Instance.GetIapStore().GetIapEntryByIdentifier(product.definition.id);

        UnityEngine.Debug.LogFormat("IAP >> LogIap, tranId: {0}, prodId: {1}, priceDollar: {2}", product.transactionID, product.definition.id, entry.PurchaseDollar);
        var payout = _payouts.GetPayoutByTransactionId(product.transactionID);
        if (payout != null) {
            GetEventComp().Send(ZGB_LogPurchase.Create(entry.PurchaseDollar, product.definition.id, product.transactionID, payout.slot, isSandbox));
            UnityEngine.Debug.LogFormat("IAP >> LogIap payout, slot: {0}, price: {1}, coin: {2}, coinBefore: {3}", payout.slot,
                product.metadata.localizedPrice.ToString("F2"), (int) payout.value, (int) payout.valueBefore);
            GetEventComp().Send(ZGB_SendIapBi.Create(product.definition.id, payout.slot, payout.valueBefore, isSandbox));
        }
    }

    private static ZIAP _instance;
    private IStoreController _storeController; // The Unity Purchasing system.
    private IExtensionProvider _extensions; // The store-specific Purchasing subsystems.
    private IAppleExtensions _appleExtensions;
    /// <summary>
    /// Filled by InitLocalPrice and keyed by store-specific id.
    /// </summary>
    private Dictionary<string, ProductMetadata> _localizedPriceMap = new Dictionary<string, ProductMetadata>();
    /// <summary>
    /// Created by LoadPayouts and read by Purchase, ProcessPurchase and the verification callback,
    /// so it must exist before any store callback arrives.
    /// </summary>
    private ZIAPGamePayouts _payouts;
    private bool _isPurchasing;
    private CrossPlatformValidator _validator;
    /// <summary>
    /// Transaction ids whose verification ended with neither VALID nor INVALID. Held only in memory
    /// for the session, read by Purchase to rerun verification, and cleared by a later VALID or
    /// INVALID verdict.
    /// </summary>
    private List<string> _verifyFailedTransactionsInThisSession = new List<string>();
}

/// <summary>
/// Carries identity and build settings for the IAP setup. The constructor always sets store to
/// STORE_ANDROID, and userId is the only property with a public setter, which SetUserId uses.
/// </summary>
public class ZIAPCommonField {
    public const string STORE_IOS = "Ios";
    public const string STORE_ANDROID = "GooglePlay";
    public const string STORE_FACEBOOK = "Facebook";
    public const string STORE_AMAZON = "Amazon";
    public const string STORE_UNKNOWN = "unknown";

    public ZIAPCommonField(string userId, string gameId, int nativeVersion, string buildEnv, int buildNo, string googlePublicKey) {
        this.userId = userId;
        this.gameId = gameId;
        this.googlePublicKey = googlePublicKey;
        version = nativeVersion;
        this.buildEnv = buildEnv;
        this.buildNo = buildNo;
        store = STORE_ANDROID;
    }

    public string store { get; private set; }

    public string userId { get; set; }

    public string gameId { get; private set; }

    public string googlePublicKey { get; private set; }

    public int version { get; private set; }

    public string buildEnv { get; private set; }

    public int buildNo { get; private set; }
}
