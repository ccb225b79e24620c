/*
 * Supplies the platform-utility overrides used in the Unity editor, mostly with fixed values or
 * empty bodies instead of native calls. The device id is generated once and stored in PlayerPrefs,
 * so it stays the same across editor sessions until prefs are cleared. The system language maps a
 * few languages to two-letter codes and otherwise falls back to the base default. The safe area
 * insets two specific screen sizes along their long side and leaves all other sizes to the base
 * class.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// Only for editor
/// </summary>
public class ZPlatformUtilsEditor : ZPlatformUtils
{
    private string _uuid = string.Empty;

    public override string GetUUID()
    {
        // The pref is read on every call, so the stored id wins over the cached field; a new id is
        // made and saved only when the pref is empty.
        _uuid = PlayerPrefs.GetString("udid", string.Empty);
        if (_uuid == string.Empty)
        {
            _uuid = GenUUID(4);
            PlayerPrefs.SetString("udid", _uuid);
        }
        return _uuid;
    }

    public override string GetSystemLanguage()
    {
        SystemLanguage lang = Application.systemLanguage;

        switch (lang)
        {
            case SystemLanguage.German: return "DE";
            case SystemLanguage.French: return "FR";
            // Every Chinese variant, simplified or traditional, maps to the same code.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                return "CH";
            case SystemLanguage.Italian: return "IT";
            case SystemLanguage.Japanese: return "JP";
            case SystemLanguage.Korean: return "KR";
        }
        return ZPlatformUtils.DefaultLanguage;
    }

    public override long GetTotalMemory()
    {
        return 0L;
    }

    public override string GetDeviceName()
    {
        return Application.platform.ToString();
    }

    public override string GetCountryCode()
    {
        return "US";
    }

    public override string GetPlatform()
    {
        return "Editor";
    }

    public override string GetPlatformVersion()
    {
        return string.Empty;
    }

    public override long GetSystemUpTime()
    {
        // DateTime ticks are 100 ns, and this offset is the Unix epoch, so the result is
        // wall-clock milliseconds since 1970, not time since boot.
        return (System.DateTime.UtcNow.Ticks - 621355968000000000L) / 10000;
    }

    public override void RateApp(string url)
    {
        Application.OpenURL(url);
    }

    public override void SendEmail(string title, string body, string address)
    {
        title = MyEscapeURL(title);
        body = MyEscapeURL(body);
        Application.OpenURL("mailto:" + address + "?subject=" + title + "&body=" + body);
    }

    private string MyEscapeURL(string url)
    {
        // EscapeURL encodes spaces as "+", which mailto subjects and bodies do not turn back into
        // spaces, so each "+" becomes %20.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
    
    public override void ScheduleNotifications(System.Collections.Generic.List<sNotification> nl)
    {

    }

    public override void ClearNotifications()
    {

    }

    public override void NativeShare(string title, string content, string url, string image) { }

    public override void SaveImageToGallery(string folder, string imagePath) { }
    public override void SaveVideoToGallery(string folder, string videoPath) { }
    public override bool IsFbMessengerInstalled() { return false; }
    public override void ShareToFbMessenger(string title, string subtitle, string imageUrl, string url) { }

    public override void ShowSystemGdpr(string title, string message, string linkTitle, string linkUrl, String agreeTitle, String cancelTitle)
    {

    }
    public override Rect GetSafeArea() {
        // For 2436x1125 landscape, this gives Rect(100, 0, 2236, 1125); the portrait 1125x2436
        // case below gives Rect(0, 100, 1125, 2236).
        if (UnityEngine.Screen.width == 2436  && UnityEngine.Screen.height == 1125)
        {
            int widthDiff = 100;
            return new Rect(widthDiff, 0, UnityEngine.Screen.width - 2 * widthDiff, UnityEngine.Screen.height);
        }
        else if (UnityEngine.Screen.width == 1125  && UnityEngine.Screen.height == 2436)
        {
            int widthDiff = 100;
            return new Rect(0, widthDiff,  UnityEngine.Screen.width, UnityEngine.Screen.height - 2 * widthDiff);
        }
        return base.GetSafeArea();
    }
}
