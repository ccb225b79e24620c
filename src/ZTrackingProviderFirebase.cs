/*
 * Turns game events into Firebase Analytics calls. Init turns collection on, LogEvent forwards
 * named events, and LogPurchase copies the caller's parameters into a new dictionary, adds value
 * and currency, and logs it as a "purchase" event. Both paths go through ToParameters. It drops
 * null keys, null values and any key in the list SetUselessParams holds, then maps each remaining
 * value to a Firebase parameter type.
 */
using System.Collections.Generic;
using ElsaDex;
using Firebase.Analytics;

/// <summary>
/// Sends events to Firebase Analytics. Keys set by SetUselessParams are left out, since Firebase
/// limits how many parameters an event may carry.
/// </summary>
public class ZTrackingProviderFirebase : ZTrackingProvider
{
    private List<string> _uselessParams = new List<string>();

    public void SetUselessParams(List<string> uselessParams)
    {
        // A null list becomes empty, so the Contains check in ToParameters never runs on null.
        _uselessParams = uselessParams ?? new List<string>();
    }

    public override void Init()
    {
        UnityEngine.Debug.Log("Init tracking provider Firebase");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }

    public override void LogEvent(string name, float valueToSum, Dictionary<string, object> dict)
    {
        // An event without a name is dropped before any parameter is converted.
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        FirebaseAnalytics.LogEvent(name, ToParameters(dict));
    }

    public override void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
    {
        var dict = new Dictionary<string, object>();
        if (parameters != null)
        {
            foreach (var kv in parameters)
            {
                // Copying leaves the caller's dictionary unchanged. The value and currency written
                // afterwards replace any keys of the same name it held.
                dict[kv.Key] = kv.Value;
            }
        }
        // The amount goes in as a float, so ToParameters sends it as a double.
        dict["value"] = logPurchase;
        dict["currency"] = currency;
        FirebaseAnalytics.LogEvent("purchase", ToParameters(dict));
    }

    /// <summary>
    /// Whole numbers go as long, other numbers as double, everything else as its string form.
    /// </summary>
    private Parameter[] ToParameters(Dictionary<string, object> dict)
    {
        var list = new List<Parameter>();
        if (dict == null)
        {
            return list.ToArray();
        }
        foreach (var kv in dict)
        {
            if (kv.Key == null || kv.Value == null || _uselessParams.Contains(kv.Key))
            {
                continue;
            }
            object v = kv.Value;
            // Only these five integer types become long. Any other value type, for example a ulong
            // 5 or a bool, falls through and is sent as its string form, such as "5" or "True".
            if (v is int || v is long || v is short || v is byte || v is uint)
            {
                list.Add(new Parameter(kv.Key, System.Convert.ToInt64(v)));
            }
            else if (v is float || v is double || v is decimal)
            {
                list.Add(new Parameter(kv.Key, System.Convert.ToDouble(v)));
            }
            else
            {
                list.Add(new Parameter(kv.Key, v.ToString()));
            }
        }
        return list.ToArray();
    }
}
