/*
 * Holds the app's build identity, server addresses, external identifiers, resource folder names
 * and per-language lookup tables as static members. Static fields are initialised in the order
 * they are written when the class first loads, and two values are computed then: AppVersion from
 * BuildNumber, and MainServerList from MainServerListCfg. MainServer and IAPServer are properties,
 * so they are worked out again on every read from whatever URL MainServerList currently reports.
 * Fields that are not const or readonly can be reassigned by other code at any time.
 */
using System.Collections.Generic;
using UnityEngine;

public static class FennoDorConfig
{
    public static string BuildEnv = "production";

    /// <summary>
    /// AppVersion is built from this field only once, during static initialisation, so 31 gives
    /// "1.0.31". Reassigning BuildNumber later leaves AppVersion unchanged. This field has to stay
    /// declared above AppVersion, because initialisers run in the order they are written.
    /// </summary>
    public static int BuildNumber = 31;

    /// <summary>
	/// The version of the application, not include git commit
    /// </summary>
    public static string AppVersion = "1.0." + BuildNumber;

    public const string kProjectName = "MyHome";

    public const int NativeVersion = 11;

    public const string GameNameForIAP = "home_design";

    private const string BUILD_ENV_UNSET = "local";
    private const int BUILD_NUMBER_UNSET = 0;

    public const string ShareServer = "https://share.publisher-cdn.example";
    public const string MediationServer = "https://ad-mediation.publisher-cdn.example/api/floors";
    public const string BIServer = "http://homedesign-bi.gamehost.example:9000";

    public const string ANDROID_PACKAGE_ID = "com.symevex.homedesign";
    public const string IOS_PACKAGE_ID = "com.prirevio.homedesign";
    public const string EDITOR_PACKAGE_ID = "com.prirevio.m3editor";
    /// <summary>
    /// AppId, ANDROID_PACKAGE_ID and the id inside AppStoreUrl each repeat the same package id as
    /// separate literal text. Changing the id therefore means editing all three.
    /// </summary>
    public const string AppId = "com.symevex.homedesign";
    
    public const string AppStoreUrl = "https://play.google.com/store/apps/details?id=com.symevex.homedesign";
    public const string AdjustAppStoreUrl = "https://app.adjust.com/ADJUST_TRACKER_TOKEN";
    

    /// <summary>
    /// 广告SDK配置字符串
    /// </summary>
    public const string UNITY_GAME_ID_IOS = "UNITY_GAME_ID_IOS";
    public const string UNITY_GAME_ID_ANDROID = "UNITY_GAME_ID_ANDROID";
    public const string VUNGLE_APP_ID_IOS = "VUNGLE_APP_ID_IOS";
    public const string VUNGLE_APP_ID_ANDROID = "VUNGLE_APP_ID_ANDROID";

    public const string FACEBOOK_APP_ID = "FACEBOOK_APP_ID";
    public const string ADMOB_APP_ID_ANDROID = "ADMOB_APP_ID_ANDROID";
    public const string ADMOB_APP_ID_IOS = "ADMOB_APP_ID_IOS";
    public const string INMOBI_ACCOUNT_ID = "INMOBI_ACCOUNT_ID";
    public const string AOL_SITE_ID_ANDROID = "AOL_SITE_ID_ANDROID";
    public const string AOL_SITE_ID_IOS = "AOL_SITE_ID_IOS";

    /// <summary>
    /// Each entry packs a label and a base URL into one string, separated by '='. Readers must
    /// split the string to get the two parts.
    /// </summary>
    static public string[] Servers =
    {
        "Dev=http://dev.gamehost.example",
        "Alpha=http://alpha.gamehost.example",
        "Beta=http://beta.gamehost.example",
        "Local=http://127.0.0.1:3000",
        "Prod=https://homedesign.gamehost.example",
        "Tester=http://10.7.0.16:8080"
    };
    /// <summary>
    /// The candidates keep the order written here when they are handed to URLList under the key
    /// "main_url". This array must stay declared above MainServerList, otherwise that initialiser
    /// would receive null.
    /// </summary>
    readonly static string[] MainServerListCfg = new[] {
        "https://myhome-cf.gamehost.example",
        "http://myhome-ak.studiohome.example",
        "https://myhome.mirror-cn.example",
        "http://myhome-ak.gamehost.example",
    };
    public static URLList MainServerList = new URLList("main_url", MainServerListCfg);

    /// <summary>
    /// MainServer does not read this field; it is kept separate from MainServerList.
    /// </summary>
    public static string MainServerDebug = "http://alpha.gamehost.example";
    public static string MainServer { get { return MainServerList.Url; } }

    /// <summary>
    /// "/v1/iap" is appended to MainServer at the moment of each call. A base URL ending in '/'
    /// would therefore produce "//v1/iap".
    /// </summary>
    public static string IAPServer { get { return MainServer + "/v1/iap"; } }
    

	public const string kFacebookId = "facebook_id";
	public const string kFirebaseId = "firebase_id";
	public const string kWxOpenId = "wx_open_id";
    public const string kWxSessionKey = "wx_session_key";
    public const string kWxUnionId = "wx_union_id";
	public const string kFacebookName = "facebook_name";
    
    public const string LOGGLY_TOKEN = "LOGGLY_TOKEN";
    public const string LOGGLY_URL = "http://logs-01.loggly.com/inputs/LOGGLY_TOKEN/tag/Golf";
    
    public const string FackBook_Url = "https://www.facebook.com/MyHomeMyDreams/";
    public const string Twitter_Url = "https://twitter.com/MyHomeMyDreams";
    public const string Instagra_Url = "https://www.instagram.com/myhome.mydreams/";
    
    public const string GDPRURL = "https://res.publisher-cdn.example/privacy/studio.html";

    public static string ShareImageUrlToFbMessenger = "https://share.publisher-cdn.example/public/static/homedesign/MYhome.png";

    /// <summary>
    /// These are bare folder names with no separators, so callers must add path separators when
    /// they join them.
    /// </summary>
    public const string TABLE_ROOT_PATH = "Tables";
    public const string ROOM_ROOT_PATH = "Rooms";
    public const string STORY_ROOT_PATH = "Story";
    public const string SHARE_ROOT_PATH = "Share";
    public const string SOUND_ROOT_PATH = "Sound";
    public const string MUSIC_ROOT_PATH = "Music";
    
    public const string LOCALIZATION_ROOT_PATH = "Localize";
    public const string RESOURCE_FILE = "resource";
    public const string RESOURCE_LIST_FILE = "list";

    /// <summary>
    /// The suffix includes its leading dot, so it is appended directly to a name: "list" + ".bak"
    /// gives "list.bak".
    /// </summary>
    public const string BACKUP_FILE_SUFFIX_NAME = ".bak";

    public static string GameName = "homedesign";

    public static string GooglePlayPublicKey = "GOOGLE_PLAY_PUBLIC_KEY";
    public static string SupportEmail = "myhome@support.example";

    /// <summary>
    /// readonly only stops the array reference from being replaced; its elements can still be
    /// overwritten. The last entry is 0.
    /// </summary>
    public static readonly int[] PACKAGE_CODES = new int[] {
        21524, 
        7098896,
        7374909, 
        6611919, 
        7189677, 
        6884706, 
        6650346, 
        7599316, 
        7278622,
        87690,
        0,
    };

    public static string ShopUpdateUrl = string.Empty;


    public static string AdjustToken = "ADJUST_APP_TOKEN";   
    public static string AdjustPurchase = "ADJUST_EVENT_PURCHASE";

    /// <summary>
    /// There is one field for each milestone: levels 5, 10, 20, 30, 50, 100, 200, 300, 500 and
    /// 1000. Levels between these have no field.
    /// </summary>
    public static string AdjustLevel5 = "ADJUST_EVENT_LEVEL5";
    public static string AdjustLevel10 = "ADJUST_EVENT_LEVEL10";
    public static string AdjustLevel20 = "ADJUST_EVENT_LEVEL20";
    public static string AdjustLevel30 = "ADJUST_EVENT_LEVEL30";
    public static string AdjustLevel50 = "ADJUST_EVENT_LEVEL50";
    public static string AdjustLevel100 = "ADJUST_EVENT_LEVEL100";
    public static string AdjustLevel200 = "ADJUST_EVENT_LEVEL200";
    public static string AdjustLevel300 = "ADJUST_EVENT_LEVEL300";
    public static string AdjustLevel500 = "ADJUST_EVENT_LEVEL500";
    public static string AdjustLevel1000 = "ADJUST_EVENT_LEVEL1000";

    public static string AdjustUseItem = "ADJUST_EVENT_USE_ITEM";

    /// <summary>
    /// Keys are upper-case codes and the default comparer is case-sensitive, so "en" would not
    /// match "EN". The indexer throws KeyNotFoundException for a missing code, while TryGetValue
    /// returns false instead.
    /// </summary>
    public static readonly Dictionary<string, string> FontByLanguage = new Dictionary<string, string>()
    {
        {"CH", "Fonts/Arial Black"},
        {"EN", "Fonts/Signika-Bold"},
        {"DE", "Fonts/Signika-Bold"},
        {"FR", "Fonts/Signika-Bold"},
        {"IT", "Fonts/Signika-Bold"},
        {"JP", "Fonts/Arial Black"},
        {"KR", "Fonts/GodoB"},
    };

    /// <summary>
    /// The list holds 28 upper-case two-letter codes. List.Contains scans it in order and compares
    /// case-sensitively.
    /// </summary>
    public static readonly List<string> EUR_COUNTRY = new List<string>()
    {
        "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT", "LV", "LT",
        "LU", "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "GB",
    };

    /// <summary>
    /// Each entry is a two-element array, with the locale at index 0 and the display name at index
    /// 1. Because it is a list, finding a name takes a linear scan. Exact matching matters here:
    /// "zh_TW" yields the traditional form, while "zh" yields the simplified one. These keys are
    /// lower-case, unlike the keys in FontByLanguage.
    /// </summary>
    public static readonly List<string[]> appNames = new List<string[]>()
    {
        new string[]{"en",      "My Home"},
        new string[]{"zh",      "梦想家居"},
        new string[]{"zh_CN",   "梦想家居"},
        new string[]{"zh_TW",   "夢想家居"},
        new string[]{"zh_HK",   "夢想家居"},
        new string[]{"fr",      "Chez Moi"},
        new string[]{"fr_CA",   "Chez Moi"},
        new string[]{"ko",      "마이홈"},
        new string[]{"de",      "Mein Zuhause"},
        new string[]{"ja",      "マイホーム"},
        new string[]{"ru",      "Мой Дом"},
        new string[]{"th",      "บ้านของฉัน"},
        new string[]{"es",      "Mi Hogar"},
        new string[]{"pt",      "Minha casa"},
        new string[]{"id",      "Rumahku"},
        new string[]{"in",      "Rumahku"},
        new string[]{"nl",      "Mijn Huis"},
        new string[]{"it",      "Casa Mia"},
    };

    /// <summary>
    /// The field is public and mutable, so any code that reads it sees the value at the time of
    /// reading, not a value fixed at build.
    /// </summary>
    public static int ABTEST_GROUP_COUNT = 6;

    public static string OtaName = "ota";
}
