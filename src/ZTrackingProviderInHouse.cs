/*
 * Sends tracking events as a JSON object through FennoDorNetwork.SendInHouseBi, turning each
 * non-null dictionary entry into a field and storing the event name under "type".
 */
using System;
using System.Collections.Generic;
using ElsaDex;

public class ZTrackingProviderInHouse : ZTrackingProvider {
    private const string KEY_TYPE = "type";

    private static Action<bool, string> cyb;
    public override void Init() {
        UnityEngine.Debug.Log("Init tracking provider InHouse.");
    }

    public override void LogEvent(string name, float valueToSum, Dictionary<string, object> dict) {
        if (string.IsNullOrEmpty(name))
        {
            // A null or empty event name drops the event without sending anything.
            return;
        }

        JSONObject obj = JSONObject.Create(JSONObject.Type.OBJECT);
        if (dict != null) {
            foreach (KeyValuePair<string, object> kv in dict) {
					
                if (kv.Key != null && kv.Value != null) {
                    // The value's string form is first parsed as JSON, so numbers and nested JSON
                    // keep their structure; when parsing yields a null object, the raw string is
                    // stored instead.
                    JSONObject value = JSONObject.Create (kv.Value.ToString ());
                    if (value.IsNull) {
                        obj.AddField (kv.Key, kv.Value.ToString ());
                    } else {
                        obj.AddField (kv.Key, value);
                    }
                }
            }
        }
        obj.AddField (KEY_TYPE, name);

        // The empty callback discards the send result.
        SendData (obj, delegate(bool success, string message) {
        });
    }

    private void SendData(JSONObject data, Action<bool, string> callback) {
        Singleton<FennoDorNetwork>.Instance.SendInHouseBi(data, (isOk, msg) => {
            callback(isOk, msg);
        });
    }
}
