/*
 * Holds the player's sound, music, notification, high-quality and language settings, saves each to
 * PlayerPrefs and publishes it as an observable property on the event component. Init must run
 * first. It loads the stored values, pushes the saved or system language into the localization
 * manager, and registers one factory per property that builds that property's event from the
 * current field. Each setter then writes the field, saves it and calls NotifyProperty, so
 * listeners get the new value through those factories.
 */
using UnityEngine;

public class FennoDorSettings : Singleton<FennoDorSettings> {

    /// <summary>
    /// Only Init and the setters fill these fields; before that the flags read false and the
    /// language is null.
    /// </summary>
    private bool _soundEnabled;
    private bool _musicEnabled;
    private bool _notificationEnabled;
    private bool _highQualityEnabled;
    private string _currLanguage;

    private const string KEY_SOUND = "settings.sound";
    private const string KEY_MUSIC = "settings.music";
    private const string KEY_LANGUAGE = "settings.lang";
    private const string KEY_NOTIFICSATION = "settings.notification";
    private const string KEY_HIGH_QUALITY = "settings.highQuality";

    public bool soundEnabled {
        get { return _soundEnabled; }
        set {
            _soundEnabled = value;
            // Stored as 1 or 0 because PlayerPrefs has no bool type; the notification depends on
            // the property that Init defines.
            PlayerPrefs.SetInt(KEY_SOUND, Bool2Int(_soundEnabled));
            this.GetEventComp().NotifyProperty<ZSettingEvents.SoundEnabled>();
        }
    }

    public bool musicEnabled {
        get { return _musicEnabled; }
        set {
            _musicEnabled = value;
            PlayerPrefs.SetInt(KEY_MUSIC, Bool2Int(_musicEnabled));
            this.GetEventComp().NotifyProperty<ZSettingEvents.MusicEnabled>();
        }
    }

    public bool notificationEnabled {
        get { return _notificationEnabled; }
        set {
            _notificationEnabled = value;
            PlayerPrefs.SetInt(KEY_NOTIFICSATION, Bool2Int(_notificationEnabled));
            this.GetEventComp().NotifyProperty<ZSettingEvents.NotificationEnabled>();
        }
    }

    public string currentLanguage
    {
        get { return _currLanguage; }
        set
        {
            // The value goes through the localization manager first and is then read back, so the
            // field and the saved key hold whatever language the manager ends up with, not the raw
            // argument.
            ZLocalizationManager.Instance.CurrentLang = value;
            _currLanguage = ZLocalizationManager.Instance.CurrentLang;            
            PlayerPrefs.SetString(KEY_LANGUAGE, _currLanguage);
            this.GetEventComp().NotifyProperty<ZSettingEvents.CurrentLanguage>();
        }
    }

    public bool highQualityEnabled {
        get { return _highQualityEnabled; }
        set {
            _highQualityEnabled = value;
            PlayerPrefs.SetInt(KEY_HIGH_QUALITY, Bool2Int(_highQualityEnabled));
            this.GetEventComp().NotifyProperty<ZSettingEvents.HighQualityEnabled>();
        }
    }

    private int Bool2Int(bool b) {
        return (b ? 1 : 0);
    }

    private bool Int2Bool(int i) {
        // Any nonzero value is true, so a stored 2 reads as enabled.
        return (i == 0 ? false : true);
    }

    /// <summary>
    /// Static so it can be called before Init; it returns the stored language when the key exists
    /// and otherwise the system language.
    /// </summary>
    public static string GetSavedLanguage() {
        string savedLang = ZPlatformUtils.Instance.GetSystemLanguage();
        if (PlayerPrefs.HasKey(KEY_LANGUAGE)) {
            savedLang = PlayerPrefs.GetString(KEY_LANGUAGE, savedLang);
            Debug.Log("Restore saved system language: " + savedLang);
        }
        return savedLang;
    }

    public void Init() {
        // The default of 1 makes a missing key read as enabled on first launch.
        _soundEnabled = Int2Bool(PlayerPrefs.GetInt(KEY_SOUND, 1));
        _musicEnabled = Int2Bool(PlayerPrefs.GetInt(KEY_MUSIC, 1));
        _notificationEnabled = Int2Bool(PlayerPrefs.GetInt(KEY_NOTIFICSATION, 1));
        _highQualityEnabled = Int2Bool(PlayerPrefs.GetInt(KEY_HIGH_QUALITY, 1));

        string savedLang = FennoDorSettings.GetSavedLanguage();
        Debug.Log("system language is " + savedLang);
        ZLocalizationManager.Instance.CurrentLang = savedLang;
        _currLanguage = ZLocalizationManager.Instance.CurrentLang;

        FennoDorEventComponent eventComp = this.GetEventComp();
        eventComp.DefineProperty<ZSettingEvents.SoundEnabled>(() => {
            return ZSettingEvents.SoundEnabled.Create(_soundEnabled);
        });
        eventComp.DefineProperty<ZSettingEvents.MusicEnabled>(() => {
            return ZSettingEvents.MusicEnabled.Create(_musicEnabled);
        });
        eventComp.DefineProperty<ZSettingEvents.NotificationEnabled>(() => {
            return ZSettingEvents.NotificationEnabled.Create(_notificationEnabled);
        });
        eventComp.DefineProperty<ZSettingEvents.CurrentLanguage>(() => {
            return ZSettingEvents.CurrentLanguage.Create(_currLanguage);
        });
        eventComp.DefineProperty<ZSettingEvents.HighQualityEnabled>(() => {
            return ZSettingEvents.HighQualityEnabled.Create(_highQualityEnabled);
        });        
    }
}
