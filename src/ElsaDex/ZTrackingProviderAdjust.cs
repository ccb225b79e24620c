/*
 * Sends game events and purchase revenue to the Adjust SDK, using the Adjust event tokens given at
 * construction. Init must run before any logging, so that the SDK is started with the app token.
 */
using System.Collections.Generic;
using com.adjust.sdk;

namespace ElsaDex
{
    /// <summary>
    /// Adjust only counts events it has a token for: names missing from eventTokens are dropped.
    /// A purchase goes out as the "purchase" token with its revenue.
    /// </summary>
    public class ZTrackingProviderAdjust : ZTrackingProvider
    {
        private const string EVENT_PURCHASE = "purchase";

        private string _appToken;
        private Dictionary<string, string> _eventTokens;

        public ZTrackingProviderAdjust(string appToken, Dictionary<string, string> eventTokens)
        {
            _appToken = appToken;
            // A null token map becomes an empty one, so lookups never fail on null; with it, every
            // event and purchase is dropped.
            _eventTokens = eventTokens ?? new Dictionary<string, string>();
        }

        public override void Init()
        {
            // Any BuildEnv other than exactly "production" starts Adjust in sandbox mode.
            var environment = FennoDorConfig.BuildEnv == "production" ? AdjustEnvironment.Production : AdjustEnvironment.Sandbox;
            Adjust.start(new AdjustConfig(_appToken, environment));
        }

        public override void LogEvent(string name, float valueToSum, Dictionary<string, object> dict)
        {
            string token;
            // The name is checked before the lookup because TryGetValue throws on a null key. Only
            // the token is sent; valueToSum and dict are not forwarded.
            if (string.IsNullOrEmpty(name) || !_eventTokens.TryGetValue(name, out token))
            {
                return;
            }
            Adjust.trackEvent(new AdjustEvent(token));
        }

        public override void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
            string token;
            if (!_eventTokens.TryGetValue(EVENT_PURCHASE, out token))
            {
                return;
            }
            // Sandbox purchases are not revenue.
            if (parameters != null && parameters.ContainsKey("is_sandbox") && (bool)parameters["is_sandbox"])
            {
                return;
            }
            // The amount and currency code are attached to the event as its revenue, and the
            // parameters are not sent along.
            var adjustEvent = new AdjustEvent(token);
            adjustEvent.setRevenue(logPurchase, currency);
            Adjust.trackEvent(adjustEvent);
        }
    }
}
