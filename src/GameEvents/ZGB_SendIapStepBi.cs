/*
 * Defines an analytics event for in-app purchase step tracking that carries a step name, a product
 * id and a transaction id.
 */
using UnityEngine;

namespace GameEvents {
    public class ZGB_SendIapStepBi : FennoDorEventBase<ZGB_SendIapStepBi> {
        public string step;
        public string productId;
        public string transactionId;

        public ZGB_SendIapStepBi() {
        }

        /// <summary>
        /// Logs the three values, then fills an instance obtained from the base class's Create.
        /// ZIAP sends these events through ZEventManager at each purchase stage.
        /// </summary>
        public static ZGB_SendIapStepBi Create(string step, string productId, string transactionId) {
            Debug.Log("IAP >> step " + step + ", " + productId + ", " + transactionId);
            var ret = FennoDorEventBase<ZGB_SendIapStepBi>.Create();
            ret.step = step;
            ret.productId = productId;
            ret.transactionId = transactionId;
            return ret;
        }
    }
}
