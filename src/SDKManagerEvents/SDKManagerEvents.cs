/*
 * Event types sent through the event component for native callbacks: a general callback with a
 * type and a string, gallery save results, gallery permission results, and Messenger share
 * outcomes. Each Create overload calls the inherited parameterless Create, fills the payload
 * fields and returns the event.
 */
using UnityEngine;

namespace SDKManagerEvents {
    public class SDKManagerCB : FennoDorEventBase<SDKManagerCB> {
        public CBType cbType;
        public string cbStr;

        /// <summary>
        /// The inherited Create makes the instance; this overload then copies the callback type and
        /// its raw string onto it.
        /// </summary>
        public static SDKManagerCB Create(CBType cbType, string cbStr) {
            SDKManagerCB e = Create();
            e.cbType = cbType;
            e.cbStr = cbStr;
            return e;
        }
    }

    public class SaveImageToGalleryDone : FennoDorEventBase<SaveImageToGalleryDone> {
        public bool successful;

        public static SaveImageToGalleryDone Create(bool successful) {
            var e = Create();
            e.successful = successful;
            return e;
        }
    }

    public class SaveVideoToGalleryDone : FennoDorEventBase<SaveVideoToGalleryDone> {
        public bool successful;

        public static SaveVideoToGalleryDone Create(bool successful) {
            var e = Create();
            e.successful = successful;
            return e;
        }
    }

    /// <summary>
    /// Events with no payload use the inherited Create directly; the event type itself is the whole
    /// message.
    /// </summary>
    public class SucceedInGrantingPermissionToGallery : FennoDorEventBase<SucceedInGrantingPermissionToGallery> {
    }
	
    public class FailedToGrantPermissionToGallery : FennoDorEventBase<FailedToGrantPermissionToGallery> {
    }

    public class FailedToShareFbm : FennoDorEventBase<FailedToShareFbm> {
        public string errorMessage;

        public static FailedToShareFbm Create(string errorMessage) {
            var e = Create();
            e.errorMessage = errorMessage;
            return e;
        }
    }

    public class SucceedInSharingFbm : FennoDorEventBase<SucceedInSharingFbm> {
    }

    public class CancelShareFbm : FennoDorEventBase<CancelShareFbm> {
    }
}
