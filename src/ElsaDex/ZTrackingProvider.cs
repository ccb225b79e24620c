using System.Collections.Generic;

namespace ElsaDex
{
    /// <summary>
    /// One analytics backend. ZTracking hands every event and purchase to each registered
    /// provider; a provider overrides only what its backend takes.
    /// </summary>
    public abstract class ZTrackingProvider
    {
        public virtual void Init()
        {
        }

        public virtual void LogEvent(string name, float valueToSum, Dictionary<string, object> dict)
        {
        }

        public virtual void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
        }
    }
}
