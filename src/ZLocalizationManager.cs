/*
 * Translates text IDs through a string table whose columns hold one language each, and formats
 * numbers with the current language's culture. Init hooks resource updates so finished "localize_"
 * bundles get loaded, builds the code-to-culture-name map, loads per-language fonts, unescapes the
 * table, maps enum-named columns to language codes with their support flags, and creates cultures.
 * The CurrentLang setter, Translate and the Format helpers read dictionaries that Init fills, so
 * Init must run first. Setting CurrentLang falls back to DEFAULT_LANG for unsupported codes,
 * refreshes culture and font, then raises LanguangeChangeEvent with the code actually applied.
 */
using System.Collections.Generic;
using System;
using System.Globalization;

using UnityEngine;

public class ZLocalizationManager : Singleton<ZLocalizationManager>
{

    public const string LOCALIZE_BUNDLE_PFX = "localize_";
    public const string DEFAULT_LANG = "EN";

    public static readonly string TEXT_INTEGER_FORMAT_SPECIFIER = "F0";
    public static readonly string TEXT_DICIMAL_FORMAT_SPECIFIER = "F2";
    private Dictionary<string, string> reverseLangMap = new Dictionary<string, string>();
    private string _currentLang = DEFAULT_LANG;
    /// <summary>
    /// Index into each entry's strCol that Translate reads; keeps this starting value until
    /// CurrentLang is first set.
    /// </summary>
    private int _currentLangIndex = 2;
    private CultureInfo _currentCultureInfo = CultureInfo.CurrentCulture;
    private Dictionary<string, CultureInfo> _specificCultures = new Dictionary<string, CultureInfo>();

    private Dictionary<string, int> _langCols = new Dictionary<string, int>();
    private Dictionary<string, bool> _langValid = new Dictionary<string, bool>();

    private Dictionary<string, Font> _langFont = new Dictionary<string, Font>();
    public System.Action<string> LanguangeChangeEvent;
    private Font _currentFont = null;

    private static bool _isInited = false;
    public static bool IsInited
    {
        get
        {
            return _isInited;
        }
    }
    public bool IsLanguageSupported(string lang)
    {
        // The indexer on _langValid runs only when the key exists; Init adds every key to both
        // dictionaries together.
        return _langCols.ContainsKey(lang) && _langValid[lang];
    }

    public Font CurrentFont
    {
        get => _currentFont;
    }
    public string CurrentLang
    {
        get
        {
            return _currentLang;
        }

        set
        {
            if (IsLanguageSupported(value))
            {
                _currentLangIndex = _langCols[value];
                _currentLang = value;
            }
            else
            {
                // This fallback needs DEFAULT_LANG in _langCols, or the lookup throws.
                _currentLang = DEFAULT_LANG;
                _currentLangIndex = _langCols[DEFAULT_LANG];
            }

            // Gets the requested value, but _specificCultures holds only valid codes whose culture
            // was created, so an unsupported code lands on the DEFAULT_LANG culture.
            UpdateCurrentCulture(value);
            UpdateCurrentFont();
            if (LanguangeChangeEvent != null)
            {
                LanguangeChangeEvent(_currentLang);
            }
         }
    }

    public CultureInfo CurrentCulture
    {
        get
        {
            return _currentCultureInfo;
        }
    }

    private void UpdateCurrentFont()
    {
        Font currentFont = null;
        // A language without its own font uses the DEFAULT_LANG font, which must be present.
        if (_langFont.TryGetValue(_currentLang, out currentFont))
        {
            _currentFont = currentFont;
        }
        else
        {
            _currentFont = _langFont[DEFAULT_LANG];
        }
    }
    private bool UpdateCurrentCulture(string lang)
    {
        // Returns true only when the language has its own culture; otherwise the default culture
        // is applied.
        if (_specificCultures.ContainsKey(lang))
        {
            _currentCultureInfo = _specificCultures[lang];
            return true;
        }
        else
        {
            _currentCultureInfo = _specificCultures[DEFAULT_LANG];
            return false;
        }
    }

    private void InitSpecificCultures()
    {
        if (_langCols.Count == 0)
        { return;  }
        
        Dictionary<string, int>.KeyCollection lang = _langCols.Keys;
        foreach (string code in lang)
        {
            // Unsupported languages get no culture, so UpdateCurrentCulture maps them to the
            // default.
            if(!_langValid[code])
                continue;
            try
            {
                // reverseLangMap turns a language code back into the LangMap key passed as a
                // culture name; a failed lookup or culture creation is logged and that code is
                // left without a culture.
                string name = reverseLangMap[code];
                _specificCultures[code] = CultureInfo.CreateSpecificCulture(name);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
        // Requires the DEFAULT_LANG culture to have been created above.
        _currentCultureInfo = _specificCultures[DEFAULT_LANG];
    }
    /// <summary>
    /// Kept static, so every Init call subscribes the same delegate instance.
    /// </summary>
    static private System.Action<ZUpdateTask, string> _UpdateTaskProcessStateChangeHandle;
    public void Init()
    {
        var manager = SingletonNew<ZResourceManagerEx>.Instance;

        if (_UpdateTaskProcessStateChangeHandle == null)
        {
            _UpdateTaskProcessStateChangeHandle = (task, errMsg) =>
            {
                var updateInfo = task.UserData as ZUpdateInfo;
                if (updateInfo == null)
                    return;
                if (task.Status == ZTaskStatus.Done)
                {
                    // Only bundles whose name starts with the localize prefix, the naming
                    // GetCurrentLanBundleName uses, are loaded once their update is done.
                    if (updateInfo.AssetBundleName.Name.StartsWith(LOCALIZE_BUNDLE_PFX))
                        SingletonNew<ZResourceManagerEx>.Instance.LoadBundle(updateInfo.AssetBundleName, null);
                }
            };
        }
        manager.ResourceUpdateChange += _UpdateTaskProcessStateChangeHandle;


        foreach (var lang in ZPlatformUtils.LangMap.Keys)
        {
            reverseLangMap[ZPlatformUtils.LangMap[lang]] = lang;
        }


        //prepare fonts
         foreach (var fontPair in FennoDorConfig.FontByLanguage)
        {
            // This one path is built as a dynamic OS font at size 36; all other paths come from
            // Resources.
            if(fontPair.Value == "Fonts/Arial Black")
            {
                _langFont.Add(fontPair.Key, Font.CreateDynamicFontFromOSFont(fontPair.Value, 36));
            }
            else
            {
                Font font = Resources.Load<Font>(fontPair.Value);

                _langFont.Add(fontPair.Key, font);
            }
        }
        // Runs before any language is chosen, so the font follows the starting _currentLang.
        UpdateCurrentFont();

        // Unescapes the table before any lookup reads it.
        UpdateStringTable();

        ZTableString.Entry supportLanMapData = ZTableManager.Instance.GetStringByID("TID_LANGUAGE_AVAILABLE");
        string[] enumNames = System.Enum.GetNames(typeof(ZTableString._ID));
        foreach (string name in enumNames)
        {
            string key = name;
            // The enum value is the column index; a member named ID_EN with value 2 would give
            // _langCols["EN"] = 2.
            int index = (int)System.Enum.Parse(typeof(ZTableString._ID), key);

            // These names are not language columns and are skipped.
            if (key == "MAX_RECORD" ||
                key == "INVLAID_INDEX" ||
                key == "ID_ID" ||
                key == "ID_NAME" ||
                key == "ID_STATUS")
                continue;

            key = key.Substring(3); //remove ID_
            _langCols.Add(key, index);
            if (supportLanMapData != null)
            {
                // A "0" in this language's cell of the availability row marks it unsupported; any
                // other value, or a missing row, counts as supported.
                if (supportLanMapData.strCol[index] == "0")//not supportted, status give logic ==0 or 1
                    _langValid.Add(key, false);
                else
                    _langValid.Add(key, true);
            }
            else
            {
                _langValid.Add(key, true);
            }

            Debug.Log($"{key}: {index}: {_langValid[key]}");
        }


        InitSpecificCultures();
        // Set last, so IsInited is true only after cultures exist.
        _isInited = true;
    }

    public void UpdateStringTable()
    {
        List<ZTableString.Entry> entries = ZTableManager.Instance.GetString().entries;
        for (int i = 0; i < entries.Count; i++)
        {
            string[] strArray = entries[i].strCol;
            // Starts at column 2, leaving the first two columns untouched; edits the entries in
            // place, and a second call finds no escaped "\n" left to replace.
            for (int j = 0x2; j < strArray.Length; j++)
            {
                strArray[j] = strArray[j].Replace("\\n", "\n");
            }
        }
    }


    public string Translate(string textCode)
    {
        ZTableString.Entry entry = ZTableManager.Instance.GetStringByID(textCode);
        // An unknown ID or an empty cell returns the ID itself, so untranslated text shows up as
        // its code.
        if (entry == null)
        {
            return textCode;
        }
        string text = entry.strCol[this._currentLangIndex];
        if (string.IsNullOrEmpty(text))
        {
            text = textCode;
        }

        return text;
    }


    public string Translate<T>(string textCode, T param)
    {
        string format = Translate(textCode);
        string formatText;
        // With text "Lv {0}" and param 5 the result is "Lv 5"; a malformed format string returns
        // the unformatted text instead of throwing.
        try
        {
            formatText = string.Format(format, param);
        }
        catch (FormatException)
        {
            formatText = format;
        }

        if (string.IsNullOrEmpty(formatText))
        {
            formatText = textCode;
        }
        return formatText;
    }

    /// <summary>
    /// Same fallbacks as the single-parameter overload, for any number of arguments.
    /// </summary>
    public string Translate(string textCode, params object[] param)
    {
        string format = Translate(textCode);
        string formatText;
        try
        {
            formatText = string.Format(format, param);
        }
        catch (FormatException)
        {
            formatText = format;
        }

        if (string.IsNullOrEmpty(formatText))
        {
            formatText = textCode;
        }
        return formatText;
    }

    public string GetCurrentLanBundleName()
    {
        // "EN" gives "localize_en".
        return LOCALIZE_BUNDLE_PFX + _currentLang.ToLower();
    }

    public bool IsLangBundleLoaded(string lang)
    {
        // The default language needs no bundle and counts as loaded under any casing.
        if (lang.ToLower() == DEFAULT_LANG.ToLower())
            return true;
        
        if (SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState(new ZAssetBundleName(LOCALIZE_BUNDLE_PFX + lang.ToLower(), null)) == ZResourceStatus.BundleReady)
        {
            return true;
        }
        return false;
    }

    public static string FormatInt(int num)
    {
        // "F0" rounds to a whole number, so 3.6f gives "4".
        string text = num.ToString(TEXT_INTEGER_FORMAT_SPECIFIER, Instance.CurrentCulture);
        return text;
    }

    public static string FormatInt(float num)
    {
        string text = num.ToString(TEXT_INTEGER_FORMAT_SPECIFIER, Instance.CurrentCulture);
        return text;
    }


    public static string FormatDecimal(float num)
    {
        // "F2" keeps two decimals with the culture's separator: 1.5f gives "1.50", or "1,50" in a
        // comma-decimal culture.
        string text = num.ToString(TEXT_DICIMAL_FORMAT_SPECIFIER, Instance.CurrentCulture);
        return text;
    }
}
