/*
 * Defines two in-app purchase event types. Each static Create overload gets an instance from the
 * inherited parameterless Create, copies its arguments into the public fields and returns the
 * filled instance.
 */
namespace GameEvents
{
    public class ZGB_LogPurchase : FennoDorEventBase<ZGB_LogPurchase>
    {
        public float dollar;
        public string productId;
        public string transactionId;
        public string slot;
        public bool isSandbox;

        public static ZGB_LogPurchase Create(float dollar, string productId, string transactionId, string slot, bool isSandbox) 
        {
            // This calls the base type's parameterless Create, not this overload, because the
            // argument lists differ.
            var instance = ZGB_LogPurchase.Create();
            instance.dollar = dollar;
            instance.productId = productId;
            instance.transactionId = transactionId;
            instance.slot = slot;
            instance.isSandbox = isSandbox;
            return instance;
        }
    }

    public class ZGB_SendIapBi : FennoDorEventBase<ZGB_SendIapBi>
    {
        public string productId;
        public string slot;
        public float gemBefore;
        public bool isSandbox;

        public static ZGB_SendIapBi Create(string productId, string slot, float gemBefore, bool isSandbox) 
        {
            var instance = ZGB_SendIapBi.Create();
            instance.productId = productId;
            instance.slot = slot;
            instance.gemBefore = gemBefore;
            instance.isSandbox = isSandbox;
            return instance;
        }
    }
}
