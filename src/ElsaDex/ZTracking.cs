/*
 * Keeps one shared provider list that AddProvider appends to and both logging methods walk. A
 * provider only gets the calls made after it is added, since earlier calls are not replayed.
 */
using System.Collections.Generic;

namespace ElsaDex
{
    /// <summary>
    /// Fans each tracking call out to all providers, in the order they were added.
    /// </summary>
    public class ZTracking : Singleton<ZTracking>
    {
        /// <summary>
        /// Duplicates are not filtered, so a provider added twice receives every call twice. With
        /// an empty list, logging does nothing.
        /// </summary>
        private List<ZTrackingProvider> _providers = new List<ZTrackingProvider>();

        public void AddProvider(ZTrackingProvider provider)
        {
            _providers.Add(provider);
        }

        public void LogEvent(string name, float valueToSum, Dictionary<string, object> dict)
        {
            for (int i = 0; i < _providers.Count; i++)
            {
                _providers[i].LogEvent(name, valueToSum, dict);
            }
        }

        public void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
            for (int i = 0; i < _providers.Count; i++)
            {
                _providers[i].LogPurchase(logPurchase, currency, parameters);
            }
        }
    }
}
