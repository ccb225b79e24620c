using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Device services behind one instance: the editor build gets ZPlatformUtilsEditor, an Android
/// player ZPlatformUtilsAndroid.
/// </summary>
public abstract class ZPlatformUtils
{
    public const string DefaultLanguage = "EN";

    /// <summary>
    /// Culture name to language column id of the string table (ZTableString._ID without "ID_").
    /// ZLocalizationManager reverses it to build each language's culture.
    /// </summary>
    public static readonly Dictionary<string, string> LangMap = new Dictionary<string, string>()
    {
        {"en", "EN"},
        {"zh-CN", "CHS"},
        {"zh-TW", "CH"},
        {"fr", "FR"},
        {"ko", "KR"},
        {"de", "DE"},
        {"ja", "JP"},
        {"es", "ES"},
        {"ru", "RU"},
        {"th", "TH"},
        {"pt", "PT"},
        {"nl", "DU"},
        {"id", "IN"},
        {"it", "IT"},
    };

    public class sNotification
    {
        public int id;
        public int seqId;
        public int endTime;
        public int seconds;
        public int intervalSeconds;
        public string title;
        public string text;
        public string extra;
    }

    private static ZPlatformUtils _instance;

    public static ZPlatformUtils Instance
    {
        get
        {
            if (_instance == null)
            {
                if (!Application.isEditor && Application.platform == RuntimePlatform.Android)
                {
                    _instance = new ZPlatformUtilsAndroid();
                }
                else
                {
                    _instance = new ZPlatformUtilsEditor();
                }
            }
            return _instance;
        }
    }

    public abstract string GetUUID();
    public abstract string GetSystemLanguage();
    public abstract long GetTotalMemory();
    public abstract string GetDeviceName();
    public abstract string GetCountryCode();
    public abstract string GetPlatform();
    public abstract string GetPlatformVersion();
    public abstract long GetSystemUpTime();
    public abstract void RateApp(string appId);
    public abstract void SendEmail(string title, string body, string address);
    public abstract void ScheduleNotifications(List<sNotification> nl);
    public abstract void ClearNotifications();
    public abstract void NativeShare(string title, string content, string url, string image);
    public abstract void SaveImageToGallery(string folder, string imagePath);
    public abstract void SaveVideoToGallery(string folder, string videoPath);
    public abstract bool IsFbMessengerInstalled();
    public abstract void ShareToFbMessenger(string title, string subtitle, string imageUrl, string url);
    public abstract void ShowSystemGdpr(string title, string message, string linkTitle, string linkUrl, string agreeTitle, string cancelTitle = null);

    public virtual Rect GetSafeArea()
    {
        return new Rect(0, 0, Screen.width, Screen.height);
    }

    /// <summary>
    /// Android and the editor need no permission for local notifications, so the answer is always
    /// "authorized".
    /// </summary>
    public void GetNotificationAuthorization(Action callback)
    {
        Singleton<ZSDKManager>.Instance.SysNotificationSwitch = true;
        if (callback != null)
        {
            callback();
        }
    }

    public void RequestNotificationAuthorization(Action callback)
    {
        GetNotificationAuthorization(callback);
    }

    /// <summary>
    /// Offset from UTC, e.g. "GMT+08:00" or "GMT-05:30".
    /// </summary>
    public string GetTimeZone()
    {
        TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
        string sign = offset < TimeSpan.Zero ? "-" : "+";
        return string.Format("GMT{0}{1:00}:{2:00}", sign, Math.Abs(offset.Hours), Math.Abs(offset.Minutes));
    }

    /// <summary>
    /// len groups of 8 hex digits joined by '-', e.g. GenUUID(2) gives "3f2a9c01-77b0e4d2".
    /// </summary>
    public string GenUUID(int len)
    {
        var random = new System.Random(Guid.NewGuid().GetHashCode());
        var sb = new StringBuilder();
        for (int i = 0; i < len; i++)
        {
            if (i > 0)
            {
                sb.Append('-');
            }
            sb.Append(random.Next().ToString("x8"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Turns a system language such as "en", "zh_CN", "zh-Hant-TW" or "in" into a LangMap id.
    /// Chinese goes to CH for Hant/TW/HK/MO and to CHS otherwise; anything unknown gives
    /// DefaultLanguage.
    /// </summary>
    protected string SystemLangToLanguageCode(string systemLang)
    {
        if (string.IsNullOrEmpty(systemLang))
        {
            return DefaultLanguage;
        }

        string lang = systemLang.Replace('_', '-');
        foreach (var kv in LangMap)
        {
            if (string.Equals(kv.Key, lang, StringComparison.OrdinalIgnoreCase))
            {
                return kv.Value;
            }
        }

        string[] parts = lang.ToLower().Split('-');
        string primary = parts[0];
        if (primary == "zh")
        {
            foreach (string part in parts)
            {
                if (part == "hant" || part == "tw" || part == "hk" || part == "mo")
                {
                    return LangMap["zh-TW"];
                }
            }
            return LangMap["zh-CN"];
        }

        // Java's Locale still reports Indonesian as "in".
        if (primary == "in")
        {
            primary = "id";
        }

        string code;
        if (LangMap.TryGetValue(primary, out code))
        {
            return code;
        }
        return DefaultLanguage;
    }
}
