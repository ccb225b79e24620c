/*
 * Base for checking a Unity IAP purchase against a server and reporting the outcome through a
 * callback. Create picks a concrete verifier: in the editor it is always
 * ZIAPVerifierAlwaysSuccess, otherwise the choice follows the product type. The constructor stores
 * the product, payout and callback, rejects an empty receipt, and copies the receipt's Payload
 * field into _payload for subclasses. OnVerifyResponse turns a server reply into a
 * ZIAPServerVerifyResult and passes it, with the raw reply, to _onFinish.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

abstract class ZIAPVerifier
{
    protected Action<ZIAPServerVerifyResult, string> _onFinish;
    protected Product _product;
    public abstract void Verify();
    protected string _payload = string.Empty;
    protected ZIAPGamePayout _payout;

    public ZIAPVerifier(Product product, ZIAPGamePayout payout, Action<ZIAPServerVerifyResult, string> onFinish)
    {
        _product = product;
        _payout = payout;
        _onFinish = onFinish;
        // The fields are assigned before this check. If it throws, no verifier reaches the caller
        // of Create.
        if (string.IsNullOrEmpty(product.receipt)) {
            throw new ArgumentException("Invalid product for verify: " + product.definition.id);
        }

        ParseReceipt(product.receipt);
    }

    public static ZIAPVerifier Create(Product product, ZIAPGamePayout payout, Action<ZIAPServerVerifyResult, string> onFinish)
    {
        // The editor check runs first, so product type is never looked at in the editor.
        if (Application.isEditor) {
            return new ZIAPVerifierAlwaysSuccess(product, payout, onFinish);
        }

        switch (product.definition.type)
        {
            case ProductType.Consumable:
                return new ZIAPVerifierConsumable(product, payout, onFinish);
            case ProductType.Subscription:
                return new ZIAPVerifierSubscription(product, payout, onFinish);
            case ProductType.NonConsumable:
                return new ZIAPVerifierNonConsumable(product, payout, onFinish);
            default:
                throw new ArgumentException("Unknown ProductType");
        }
    }

    private void ParseReceipt(string jsonReceipt)
    {
        // A parse exception is only logged, and _payload keeps its initial string.Empty.
        try 
        {
            JSONObject receiptObj = new JSONObject(jsonReceipt, -2, false, false);
            receiptObj.GetField(ref _payload, "Payload", null);
        } 
        catch (Exception e) 
        {
            Debug.LogError(e.Message);
        }
    }

    protected void OnVerifyResponse(bool success, string verifyResp)
    {
        var result = ZIAPServerVerifyResult.UNKNOWN;
        Debug.LogFormat("IAP >> OnVerifyResponse, tranId: {0}, prodId: {1}, verify: {2}", _product.transactionID, _product.definition.id, verifyResp);
        // A failed request is logged but not returned early. The reply body is still parsed, so
        // its status field decides the result.
        if (!success)
        {
            Debug.LogErrorFormat("Transaction {0} of Product {1} verify failed with error: {2}", _product.transactionID, _product.definition.id, verifyResp);
            result = ZIAPServerVerifyResult.UNKNOWN;
        }

        try 
        {
            JSONObject verifyObj = new JSONObject(verifyResp, -2, false, false);
            string status = string.Empty;
            string errCode = string.Empty;
            verifyObj.GetField(ref status, "result", null);
            verifyObj.GetField(ref errCode, "message", null);

            // Case is ignored, so "FAILED" gives INVALID and "Ok" gives VALID. Any other status,
            // including empty, gives UNKNOWN.
            if ("failed" == status.ToLower()) 
            {
                Debug.LogError("Server verify failed with error: " + errCode);
                result = ZIAPServerVerifyResult.INVALID;
            } 
            else if ("ok" == status.ToLower()) 
            {
                Debug.Log("CheckVerifyResp, succeed through server verify resp:" + errCode);
                result = ZIAPServerVerifyResult.VALID;
            } 
            else 
            {
                Debug.LogError ("Server verify panding with: " + errCode);
                result = ZIAPServerVerifyResult.UNKNOWN;
            }
        } 
        catch (Exception e) 
        {
            Debug.LogError("Exception in CheckVerifyResp: " + e.Message);
            result = ZIAPServerVerifyResult.UNKNOWN;
        }

        // A null callback is skipped, so the result is then only visible in the log.
        if (_onFinish != null) { _onFinish(result, verifyResp); }
    }
}
