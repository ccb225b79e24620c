/*
 * Forwards tracking calls to the Facebook SDK. Purchases go straight through unless flagged as
 * sandbox. Events logged before the SDK is initialized are kept in a list, which OnFacebookInited
 * replays once initialization succeeds.
 */
using UnityEngine;
using System.Collections.Generic;

using Facebook.Unity;
using ElsaDex;

public class ZTrackingProviderFB : ZTrackingProvider {

    private class CacheItem{
        public string name;
        public float valueToSum;
        public Dictionary<string, object> dict;
    }

    private List<CacheItem> _cachedList = new List<CacheItem>();

    public override void Init ()
    {
        Debug.Log ("Init tracking provider FB");
    }

    public override void LogPurchase (float logPurchase, string currency, Dictionary<string, object> parameters)
    {
        var isSandbox = false;
        // A purchase is sent only when is_sandbox is absent or false, and the value must be a bool
        // for the cast to work.
        if(parameters.ContainsKey("is_sandbox")){
            isSandbox = (bool)parameters["is_sandbox"];
        }
        if(!isSandbox){
            Debug.Log("Send LogPurchase to FB");
            FB.LogPurchase(logPurchase, currency, parameters);
        }
    }

    public void OnFacebookInited(){
        Debug.Log("facebook init: "+ FB.IsInitialized);
        if(!FB.IsInitialized){
            return;
        }
        // Cached events are replayed newest first. Because the SDK is initialized by now, LogEvent
        // sends them instead of caching them again, so clearing the list afterwards loses nothing.
        for (var i = _cachedList.Count - 1; i >= 0; i--) {
            var itm = _cachedList [i];
            
            LogEvent (itm.name, itm.valueToSum, itm.dict);

        }
        _cachedList.Clear ();
    }

    public override void LogEvent (string name, float valueToSum, Dictionary<string, object> dict)
    {
        if (string.IsNullOrEmpty (name)) {
            return;
        }
        // Entries with null keys or values are left out of the copy that is sent or cached.
        var dictCheck = new Dictionary<string, object> ();
        if (dict != null) {
            
            foreach (var d in dict) {
                if (d.Key != null && d.Value != null) {
                    dictCheck [d.Key] = d.Value;
                }
            }

        }

        if (FB.IsInitialized) {
            Debug.Log("Facebook tracking: "+ name);
            FB.LogAppEvent (name, valueToSum, dictCheck);
        } else {
            var itm = new CacheItem ();
            itm.name = name;
            itm.valueToSum = valueToSum;
            itm.dict = dictCheck;
            _cachedList.Add (itm);
        }


    }
}
