/*
 * Android version of ZPlatformUtils that forwards each call to static methods of a Java helper
 * class through JNI. The Java class handle is made lazily, given the current activity and paired
 * with a UtilsListener proxy. Device values are cached in fields after the first non-empty result.
 * Async results come back through UtilsListener, which passes them to the ZSDKManager singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZPlatformUtilsAndroid : ZPlatformUtils {
    const string CLASS_NAME = "com.elsadex.core.Utils";

    AndroidJavaClass _utilsClass;
    UtilsListener _utilsListener;

    /// <summary>
    /// Cache fields: null, empty or 0 mean "not fetched yet", so an empty result from Java is
    /// fetched again on the next call.
    /// </summary>
    string _udid = null;
    string _countryCode = null;
    string _systemLanguage = null;
    long _totalMemory = 0;
    string _deviceName = null;
    string _platformVersion = null;

    public ZPlatformUtilsAndroid() {
        return;
    }

    /// <summary>
    /// Every method goes through this, so setActivity always runs before any other Java call. The
    /// listener is created here too, which is why each method that passes _utilsListener calls this
    /// first.
    /// </summary>
    AndroidJavaClass GetUtilsClass() {
        if (_utilsClass == null) {
            _utilsClass = new AndroidJavaClass(CLASS_NAME);
            _utilsClass.CallStatic("setActivity", GetActivity());
            _utilsListener = new UtilsListener();
        }
        return _utilsClass;
    }

    static AndroidJavaObject GetActivity() {
        // Gets the running activity from Unity's player class, for the Java helper to use.
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        return activityObject;
    }

    public override string GetUUID() {
        if (string.IsNullOrEmpty(_udid)) {
            // A value from GenUUID(10) is passed to getUDID, and whatever Java returns is cached
            // as the id.
            var genUuid = GenUUID(10);
            AndroidJavaClass utilsClass = GetUtilsClass();
            _udid = utilsClass.CallStatic<string> ("getUDID", genUuid);
        }
        return _udid;
    }

    public override string GetCountryCode() {
        if (string.IsNullOrEmpty(_countryCode)) {
            AndroidJavaClass utilsClass = GetUtilsClass();
            string countryCode = utilsClass.CallStatic<string> ("getCountryCode");
            _countryCode = countryCode;
            return _countryCode;
        }
        return _countryCode;
    }

    public override string GetSystemLanguage() {
        if (string.IsNullOrEmpty(_systemLanguage)) {
            AndroidJavaClass utilsClass = GetUtilsClass();
            string androidSystemLanguage = utilsClass.CallStatic<string> ("getLanguage");
            // What is cached is the converted language code, not the raw Android string.
            _systemLanguage = SystemLangToLanguageCode(androidSystemLanguage);
            return _systemLanguage;
        }
        return _systemLanguage;
    }

    public override long GetTotalMemory() {
        // Zero means not fetched yet, so a reported total of 0 would be fetched again on each
        // call.
        if (_totalMemory == 0) {
            AndroidJavaClass utilsClass = GetUtilsClass();
            _totalMemory = utilsClass.CallStatic<long> ("getTotalMemory");
        }
        return _totalMemory;
    }

    public override string GetDeviceName() {
        if (string.IsNullOrEmpty(_deviceName)) {
            AndroidJavaClass utilsClass = GetUtilsClass();
            _deviceName = utilsClass.CallStatic<string> ("getDeviceName");
        }
        return _deviceName;
    }

    public override string GetPlatform() {
        return "Android";
    }

    public override string GetPlatformVersion() {
        if (string.IsNullOrEmpty(_platformVersion)) {
            AndroidJavaClass utilsClass = GetUtilsClass();
            _platformVersion = utilsClass.CallStatic<string> ("getOSVersion");
        }
        return _platformVersion;
    }

    public override long GetSystemUpTime() {
        // Not cached, since each call should return the current uptime.
        AndroidJavaClass utilsClass = GetUtilsClass();
        return utilsClass.CallStatic<long> ("getSystemUpTime");
    }

    public override void SendEmail(string title, string body, string address) {
        AndroidJavaClass utilsClass = GetUtilsClass();
        utilsClass.CallStatic("sendEmail", title, body, address);
    }

    public override void RateApp(string appId) {
        AndroidJavaClass utilsClass = GetUtilsClass();
        utilsClass.CallStatic("rateApp", appId);
    }

    public override void ScheduleNotifications(List<sNotification> nl) {
        AndroidJavaClass utilsClass = GetUtilsClass();
        // Notifications are added between begin and end calls. An empty list still makes both
        // calls.
        utilsClass.CallStatic("beginScheduleNotification");
        var count = nl.Count;
        for (int i = 0; i < count; i ++) {
            var n = nl[i];
            // A positive intervalSeconds picks a repeating notification: 3600 repeats hourly after
            // the first delay of n.seconds. Zero or a negative value gives a single notification.
            if (n.intervalSeconds > 0) {
                utilsClass.CallStatic("addRepeatNotification", n.id, n.seconds, n.title, n.text, n.intervalSeconds);
            } else {
                utilsClass.CallStatic("addNotification", n.id, n.seconds, n.title, n.text);
            }
        }
        utilsClass.CallStatic("endScheduleNotification");
    }

    public override void ClearNotifications() {
        AndroidJavaClass utilsClass = GetUtilsClass();
        utilsClass.CallStatic("unScheduleNotification");
    }

    public override void NativeShare(string title, string content, string url, string image) {
        AndroidJavaClass utilsClass = GetUtilsClass();
        // Returns at once; the result comes back later through UtilsListener.onShareResult.
        utilsClass.CallStatic("nativeShare", title, content, url, image, _utilsListener);
    }

    public override void SaveImageToGallery(string folder, string imagePath) {
        AndroidJavaClass utilsClass = GetUtilsClass();
        // The save result, and any permission result, arrive later as UtilsListener callbacks.
        utilsClass.CallStatic("saveImageToGallery", folder, imagePath, _utilsListener);
    }

    public override void SaveVideoToGallery(string folder, string videoPath){
        AndroidJavaClass utilsClass = GetUtilsClass();
        utilsClass.CallStatic("saveVideoToGallery", folder, videoPath, _utilsListener);
    }

    public override bool IsFbMessengerInstalled() {
        AndroidJavaClass utilsClass = GetUtilsClass();
        return utilsClass.CallStatic<bool>("isFbMessengerInstalled");
    }

    public override void ShareToFbMessenger(string title, string subtitle, string imageUrl, string url) {
        AndroidJavaClass utilsClass = GetUtilsClass();
        utilsClass.CallStatic("shareToFbMessenger", title, subtitle, imageUrl, url, _utilsListener);
    }

    public override void ShowSystemGdpr(string title, string message, string linkTitle, string linkUrl, string agreeTitle, string cancelTitle) {
        AndroidJavaClass utilsClass = GetUtilsClass();
        utilsClass.CallStatic("showSystemGdpr", title, message, linkTitle, linkUrl, agreeTitle, cancelTitle, _utilsListener);
    }


    /// <summary>
    /// Java-side proxy for the com.elsadex.core.UtilsListener interface. Java finds these methods
    /// by name, so they must match the interface's method names and parameter types.
    /// </summary>
    public class UtilsListener : AndroidJavaProxy {
        public UtilsListener() : base("com.elsadex.core.UtilsListener") {
        }

        public virtual void onShareResult(string shareRetParam) {
            Debug.LogFormat("UtilsListener.onShareResult with param: {0}", shareRetParam);
            // The raw share result string is passed on unchanged as the string of an SDKManagerCB
            // event.
            ZSDKManager.Instance.ElsaDex_NativeShareDone(shareRetParam);
        }

        /// <summary>
        /// A single Java callback serves both media kinds; isImage picks the image or video event.
        /// </summary>
        public virtual void onSucceedInSavingToGallery(bool isImage) {
            if (isImage) {
                ZSDKManager.Instance.ElsaDex_SucceedInSavingImageToGallery();
            }
            else {
                ZSDKManager.Instance.ElsaDex_SucceedInSavingVideoToGallery();
            }
        }

        public virtual void onFailedToSaveToGallery(bool isImage) {
            if (isImage) {
                ZSDKManager.Instance.ElsaDex_FailedToSaveImageToGallery();
            }
            else {
                ZSDKManager.Instance.ElsaDex_FailedToSaveVideoToGallery();
            }
        }

        public virtual void onSucceedInGrantingPermissionToGallery() {
            ZSDKManager.Instance.ElsaDex_SucceedInGrantingPermissionToGallery();
        }

        public virtual void onFailedToGrantPermissionToGallery() {
            ZSDKManager.Instance.ElsaDex_FailedToGrantPermissionToGallery();
        }

        public virtual void onFailedToShareFbm(string errorMessage) {
            ZSDKManager.Instance.ElsaDex_FailedToShareFbm(errorMessage);
        }

        public virtual void onSucceedInSharingFbm() {
            ZSDKManager.Instance.ElsaDex_SucceedInSharingFbm();
        }

        public virtual void onCancelShareFbm() {
            ZSDKManager.Instance.ElsaDex_CancelShareFbm();
        }

        /// <summary>
        /// GDPR answers run the actions registered with ZSDKManager.SetGdprCallbacks instead of
        /// sending events.
        /// </summary>
        public virtual void onGdprAgree() {
            ZSDKManager.Instance.ElsaDex_GdprAgree();
        }

        public virtual void onGdprCancel() {
            ZSDKManager.Instance.ElsaDex_GdprCancel();
        }

        public virtual void onOpenGdprUrl() {
            ZSDKManager.Instance.ElsaDex_OpenGdprUrl();
        }
    }
}
