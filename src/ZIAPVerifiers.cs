/*
 * Builds the server verification request for a completed store purchase and sends it over the
 * network, with one verifier per product kind plus one that skips the server. Each subclass passes
 * the product, payout and completion callback to the base class. Its Verify either calls
 * OnVerifyResponse directly or gives a JSON payload from GeneratePaymentObj to FennoDorNetwork,
 * with OnVerifyResponse as the reply handler. The consumable and non-consumable payloads share one
 * shape: a transaction block with game, store, user, device and receipt data, a product definition
 * with an empty payouts array, and localized price metadata.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;



/// <summary>
/// Answers every request with success and a fixed ok/ok JSON body, with no network call.
/// </summary>
class ZIAPVerifierAlwaysSuccess : ZIAPVerifier
{
	public ZIAPVerifierAlwaysSuccess(Product product, ZIAPGamePayout payout, Action<ZIAPServerVerifyResult, string> onFinish) : base(product, payout, onFinish) {}

	override public void Verify() {
		Debug.LogFormat("IAP >> DEBUG Verify Always success");
		var json = new JSONObject(new Dictionary<string, string>() {
			{"result", "ok"},
			{"message", "ok"},
		});
		OnVerifyResponse(true, json.ToString());
	}
}

class ZIAPVerifierConsumable : ZIAPVerifier
{
	public ZIAPVerifierConsumable(Product product, ZIAPGamePayout payout, Action<ZIAPServerVerifyResult, string> onFinish) : base(product, payout, onFinish) {}

	private JSONObject GeneratePaymentObj() {

		var jobj = new JSONObject();

		var transaction = new JSONObject();
		jobj.SetField("transaction", transaction); 
		transaction.SetField("project", Singleton<ZIAP>.Instance.CommonField.gameId);
		transaction.SetField("deployPlatform", Singleton<ZIAP>.Instance.CommonField.store);
		transaction.SetField("userId", Singleton<ZIAP>.Instance.CommonField.userId);
			
		transaction.SetField("deviceId", ZPlatformUtils.Instance.GetUUID());

		transaction.SetField("transactionId", _product.transactionID);

		// When there is no payout the field is sent as an empty string instead of being left out,
		// so it is always present.
		string noTracking = string.Empty;
		if (_payout != null) {
			noTracking = _payout.zenTrackNo;
		}

		transaction.SetField("zenTrackNo", noTracking);
		transaction.SetField("productId", _product.definition.id);
		transaction.SetField("type", _product.definition.type.ToString());

		// in generaete paument object
		if (Application.platform == RuntimePlatform.Android) {
			// Android save as json format
			var unescapeReceipt = System.Text.RegularExpressions.Regex.Unescape(_payload);
			// The payload is unescaped and parsed so that its inner json and signature fields can
			// be taken out as separate strings; before the lookups the receipt holds the whole
			// unescaped text and the signature is empty.
			var jsonReceipt = new JSONObject(unescapeReceipt); // important need convert to json
			string jsonReceiptString = unescapeReceipt;
			string jsonSignature = string.Empty;
			var feilds = jsonReceipt.GetField(ref jsonReceiptString, "json");
			feilds = jsonReceipt.GetField(ref jsonSignature, "signature");

			transaction.SetField("receipt", jsonReceiptString); // important need convert to json then setfeild
			transaction.SetField("signature", jsonSignature); // important

		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// iOS sends the payload unchanged; on any other platform the transaction has no
			// receipt field.
			transaction.SetField("receipt", _payload);
		}

		var productDefinition = new JSONObject();
		jobj.SetField("productDefinition", productDefinition);
		productDefinition.SetField("type", _product.definition.type.ToString());
	
		// Always an empty array; no payout entries are sent.
		var payouts = JSONObject.arr;
		productDefinition.SetField("payouts", payouts);

		var productMetadata = new JSONObject();
		jobj.SetField("productMetadata" , productMetadata);
		// Formatted with two decimal places in the current culture's format, so a price of 30
		// becomes 30.00.
		productMetadata.SetField("localizedPrice" , _product.metadata.localizedPrice.ToString("F2"));
		productMetadata.SetField("displayPrice" , _product.metadata.localizedPriceString);
		productMetadata.SetField("currency" , _product.metadata.isoCurrencyCode);
		jobj.SetField("tracking_adjust_by_server", true);
		
		jobj.SetField("set_done", true);

		return jobj;
	}

	/// <summary>
	/// The payload is built before the network call, so an exception from GeneratePaymentObj
	/// surfaces here and no request goes out.
	/// </summary>
	override public void Verify() {
		Debug.LogFormat("IAP >> VerifyConsumable");
		Singleton<FennoDorNetwork>.Instance.VerifyConsumable(GeneratePaymentObj(), OnVerifyResponse);
	}
}

class ZIAPVerifierSubscription : ZIAPVerifier
{

	public ZIAPVerifierSubscription(Product product, ZIAPGamePayout payout, Action<ZIAPServerVerifyResult, string> onFinish) : base(product, payout, onFinish) {}

	/// <summary>
	/// A flat object holding the product id, transaction id and package name, plus a receipt on iOS
	/// (the raw payload) or on Android (the Google purchase token).
	/// </summary>
	private JSONObject GeneratePaymentObj() {

		// for subscription

		var parameterObj = new JSONObject();

		parameterObj.SetField("productId", _product.definition.id);

		parameterObj.SetField("transactionId", _product.transactionID);

		parameterObj.SetField("packageName", Application.identifier);

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			parameterObj.SetField("receipt", _payload);
		} else if (Application.platform == RuntimePlatform.Android) {

			GooglePlayReceipt receipt = RetriveGooglePlayReceipt();
			// A receipt issued to a different package makes Verify throw ZIAPPackageNameNotMatch
			// before any request is sent.
			if (receipt.packageName != Application.identifier) 
			{
				throw new ZIAPPackageNameNotMatch("receipt packageName is not this Application's identifier");
			}
			parameterObj.SetField("receipt", receipt.purchaseToken);
		}

		return parameterObj;
	}

	/// <summary>
	/// Validates the product's receipt locally against the tangle data and the app identifier, then
	/// returns the entry whose transaction id equals the product's, cast to GooglePlayReceipt. It
	/// returns null when validation throws, when no entry matches, or when the match is not a
	/// Google receipt.
	/// </summary>
	private GooglePlayReceipt RetriveGooglePlayReceipt() {
		try {
			var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
			IPurchaseReceipt[] receipts = validator.Validate(_product.receipt);
		
			foreach (var receipt in receipts) {
				if (receipt.transactionID == _product.transactionID) {
					return receipt as GooglePlayReceipt;
				}
			}
		}
		catch (IAPSecurityException ex)
		{
			// Security failures are logged and not rethrown.
			Debug.Log("Invalid receipt, not unlocking content:" + ex.Message);
			return null;

		}
		catch (Exception ex)
		{
			Debug.LogError("Unexcepted error when validating receipt:" + ex.Message);
			return null;
		}
		return null;
	}

	override public void Verify() {
		Debug.LogFormat("IAP >> VerifySubscription");
		Singleton<FennoDorNetwork>.Instance.VerifySubscription(GeneratePaymentObj(), OnVerifyResponse);
	}
}

class ZIAPVerifierNonConsumable : ZIAPVerifier
{
	public ZIAPVerifierNonConsumable(Product product, ZIAPGamePayout payout, Action<ZIAPServerVerifyResult, string> onFinish) : base(product, payout, onFinish) {}

	private JSONObject GeneratePaymentObj() {

		var parameterObj = new JSONObject();

		var transaction = new JSONObject();
		parameterObj.SetField("transaction", transaction); 
		transaction.SetField("project", Singleton<ZIAP>.Instance.CommonField.gameId);
		transaction.SetField("deployPlatform", Singleton<ZIAP>.Instance.CommonField.store);
		transaction.SetField("userId", Singleton<ZIAP>.Instance.CommonField.userId);
			
		transaction.SetField("deviceId", ZPlatformUtils.Instance.GetUUID());

		transaction.SetField("transactionId", _product.transactionID);

		string noTracking = string.Empty;
		if (_payout != null) {
			noTracking = _payout.zenTrackNo;
		}

		transaction.SetField("zenTrackNo", noTracking);
		transaction.SetField("productId", _product.definition.id);
		transaction.SetField("type", _product.definition.type.ToString());


		if (Application.platform == RuntimePlatform.Android) {
			// Android save as json format
			var unescapeReceipt = System.Text.RegularExpressions.Regex.Unescape(_payload);
			var jsonReceipt = new JSONObject(unescapeReceipt); // important need convert to json
			string jsonReceiptString = unescapeReceipt;
			string jsonSignature = string.Empty;
			var feilds = jsonReceipt.GetField(ref jsonReceiptString, "json");
			feilds = jsonReceipt.GetField(ref jsonSignature, "signature");

			transaction.SetField("receipt", jsonReceiptString); // important need convert to json then setfeild
			transaction.SetField("signature", jsonSignature); // important

		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			transaction.SetField("receipt", _payload);
		}

		var productDefinition = new JSONObject();
		parameterObj.SetField("productDefinition", productDefinition);
		productDefinition.SetField("type", _product.definition.type.ToString());

		var payouts = JSONObject.arr;
		productDefinition.SetField("payouts", payouts);

		var productMetadata = new JSONObject();
		parameterObj.SetField("productMetadata" , productMetadata);
		productMetadata.SetField("localizedPrice" , _product.metadata.localizedPrice.ToString("F2"));
		productMetadata.SetField("displayPrice" , _product.metadata.localizedPriceString);
		productMetadata.SetField("currency" , _product.metadata.isoCurrencyCode);
		parameterObj.SetField("tracking_adjust_by_server", true);
		
		parameterObj.SetField("set_done", true);

		return parameterObj;
	}

	override public void Verify() {
		Debug.LogFormat("IAP >> VerifyNonConsumable");
		// Posts through the same VerifyConsumable call that consumables use.
		Singleton<FennoDorNetwork>.Instance.VerifyConsumable(GeneratePaymentObj(), OnVerifyResponse);
	}
}
