/*
 * Defines the payload types for in-app purchase events. Each class derives from
 * FennoDorEventBase<T> with itself as T, and its static Create overload calls the base's
 * parameterless Create, copies its arguments into public fields and returns the instance. Handlers
 * read those fields directly, while IAP_InitSuccess and IAP_RestoreTransaction_Success carry no
 * data and only signal. Store-side events name products by string ids, whereas IAP_BuyProduct,
 * UserAcceptIAP and IAP_PurchaseSuccessFinal use int ids, and two events carry an Action<bool> for
 * the receiver to answer through.
 */
namespace GameEvents {
    /// <summary>
    /// Event classes are built through Create from FennoDorEventBase, which the static helpers wrap to
    /// fill the fields.
    /// </summary>
    public class IAP_Init : FennoDorEventBase<IAP_Init> {
        public string uid;

        public static IAP_Init Create(string uid) {
            // Create() with no arguments binds to the inherited base factory, not to this
            // overload, so the call doesn't recurse; the object is filled before it is returned.
            var evt = Create();
            evt.uid = uid;
            return evt;
        }
    }
    #region LiveGameServer
    public class IAP_SetUserId : FennoDorEventBase<IAP_SetUserId> {
        public string uid;
        public static IAP_SetUserId Create(string uid) {
            var evt = Create();
            evt.uid = uid;
            return evt;
        }
    }

    public class IAP_InitSuccess : FennoDorEventBase<IAP_InitSuccess> {}

    public class IAP_Purchase_Success : FennoDorEventBase<IAP_Purchase_Success> {
        public string productID;

        public static IAP_Purchase_Success Create(string id) {
            var evt = Create();
            evt.productID = id;
            return evt;
        }
    }

    public class IAP_RestoreTransaction_Success : FennoDorEventBase<IAP_RestoreTransaction_Success> {}

    public class IAP_PurchaseVerified : FennoDorEventBase<IAP_PurchaseVerified> {
        public string productId;
        public string tranId;
        /// <summary>
        /// Stored as given, possibly null; the event only carries it, and invoking it with a bool
        /// is left to whoever receives the event.
        /// </summary>
        public System.Action<bool> onExecuted;

        public static IAP_PurchaseVerified Create(string productId, string tranId, System.Action<bool> onExecuted) {
            var evt = Create();
            evt.productId = productId;
            evt.tranId = tranId;
            evt.onExecuted = onExecuted;
            return evt;
        }
    }

    public class IAP_PurchaseVerifyPending : FennoDorEventBase<IAP_PurchaseVerifyPending> {
        public string transactionId;
        public string productId;
        /// <summary>
        /// Holds whatever text the caller passes; IAP_PurchaseVerifyFail repeats the same three
        /// fields, so handlers can treat both alike.
        /// </summary>
        public string error;
        public static IAP_PurchaseVerifyPending Create(string transactionId, string productId, string error) {
            var evt = Create();
            evt.transactionId = transactionId;
            evt.productId = productId;
            evt.error = error;
            return evt;
        }
    }

    public class IAP_PurchaseVerifyFail : FennoDorEventBase<IAP_PurchaseVerifyFail> {
        public string transactionId;
        public string productId;
        public string error;
        public static IAP_PurchaseVerifyFail Create(string transactionId, string productId, string error) {
            var evt = Create();
            evt.transactionId = transactionId;
            evt.productId = productId;
            evt.error = error;
            return evt;
        }
    }

    public class IAP_PurchaseFailed : FennoDorEventBase<IAP_PurchaseFailed> {
        public string productId;
        /// <summary>
        /// Uses the Unity Purchasing enum directly, so this event type needs that package
        /// referenced.
        /// </summary>
        public UnityEngine.Purchasing.PurchaseFailureReason reason;
        public static IAP_PurchaseFailed Create(string productId, UnityEngine.Purchasing.PurchaseFailureReason reason) {
            var evt = Create();
            evt.productId = productId;
            evt.reason = reason;
            return evt;
        }
    }



    #endregion

    public class IAP_BuyProduct : FennoDorEventBase<IAP_BuyProduct> {
        public int id;
        public string slot;

        public static IAP_BuyProduct Create(int id , string slot) {
            var evt = Create();
            evt.id = id;
            evt.slot = slot;
            return evt;
        }
    }

    public class UserAcceptIAP : FennoDorEventBase<UserAcceptIAP>
    {
        public int id;
        public string tranId;
        /// <summary>
        /// Like onExecuted, an Action&lt;bool&gt; carried for the receiver to call; tranId ties the
        /// acceptance to one store transaction.
        /// </summary>
        public System.Action<bool> callback;
        public static UserAcceptIAP Create(int id, string tranId, System.Action<bool> callback) {
            var evt = Create();
            evt.id = id;
            evt.tranId = tranId;
            evt.callback = callback;
            return evt;
        }
    }

    public class IAP_PurchaseSuccessFinal : FennoDorEventBase<IAP_PurchaseSuccessFinal> {
        public int id;

        public static IAP_PurchaseSuccessFinal Create(int id) {
            var evt = Create();
            evt.id = id;
            return evt;
        }
    }
}
