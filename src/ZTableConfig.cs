/*
 * Holds two JSON-backed data tables, each parsed from a JSON array of row objects into a list and
 * an id-keyed dictionary. LoadTable clears both collections, parses the text through LoadFromStr
 * and builds one Entry per array element. Entry.Load reads every column three ways: as raw text in
 * a key dictionary, as text in an array indexed by the _ID enum, and as a typed field behind a
 * property. Both classes use the same layout, so a new column needs a KEY constant, an enum value
 * before MAX_RECORD, a field, a property and a Load block together.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 1591 // 缺少对公共可见类型的 XML 注释

/// <summary>
/// Three-column table whose rows can be reached in file order through entries or by integer id
/// through GetEntryByID.
/// </summary>
[Serializable]
public class ZTableAdsBanner : ZTableInterface
{
    /// <summary>
    /// Returned by GetInstanceFile. LoadTable itself takes the content text, not this name.
    /// </summary>
    const string TAB_FILE_DATA = "ads_banner";

    /// <summary>
    /// JSON field names. The same strings are the keys of each row's strDic, so GetValue takes
    /// these constants.
    /// </summary>
    public static readonly string    KEY_ID                             = "id";
    public static readonly string    KEY_NAME                           = "name";
    public static readonly string    KEY_UI_DIALOG                      = "ui_dialog";

    /// <summary>
    /// Both collections hold the same Entry objects: _entries keeps array order, while _entryByID
    /// allows lookup by Id.
    /// </summary>
    List<Entry> _entries                                                = new List<Entry>();
    Dictionary<int, Entry> _entryByID                                   = new Dictionary<int, Entry>();

    /// <summary>
    /// Values index strCol and must stay in step with the KEY constants. MAX_RECORD follows the
    /// last column and sizes the array, here 3.
    /// </summary>
    public enum _ID
    {
        INVLAID_INDEX = -1,
        ID_ID = 0,
        ID_NAME = 1,
        ID_UI_DIALOG = 2,
        MAX_RECORD,
    }

    public ZTableAdsBanner()
    {

    }

    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    public List<Entry>entries
    {
        get
        {
           return _entries;
        }
    }

    /// <summary>
    /// Returns null for an id that was not loaded.
    /// </summary>
    public Entry GetEntryByID( int id )
    {
        Entry entry = null;
        if ( _entryByID.TryGetValue(id, out entry))
        {
            return entry;
        }

        return  null;
    }

    public void LoadTable(string content)
    {
        // Cleared first so a reload replaces the old rows. If parsing then fails, the table stays
        // empty.
        _entries.Clear();
        _entryByID.Clear();

        JSONObject objectCSharp = LoadFromStr(content);

        if (objectCSharp != null)
        {
            // A parsed value that is not an array throws, unlike a parse error, which is only
            // logged.
            if (objectCSharp.type != JSONObject.Type.ARRAY)
            {
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", objectCSharp.type);
            }

            for (int index = 0; index < objectCSharp.Count; index++)
            {
                Entry entry = new Entry();
                entry.Load(objectCSharp[index]);
                // Dictionary.Add throws on a duplicate id. Rows read before it stay in both
                // collections, and later rows are not read.
                _entryByID.Add(entry.Id, entry);
                _entries.Add(entry);
            }
        }
    }

    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            // Any exception from parsing is logged and turned into null, which LoadTable treats as
            // an empty table.
            JSONObject objectCSharp = JSONObject.Create(jsonStr, -2, false, false);

            return objectCSharp;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return null;
        }
    }

    public class Entry
    {
        int _Id;
        string _Name;
        string _UiDialog;
        /// <summary>
        /// Text of each column at its _ID index. All slots start as empty strings before the fields
        /// are read.
        /// </summary>
        public string[] strCol;
        /// <summary>
        /// Column text keyed by the KEY constants. It is null until Load runs, so calling GetValue
        /// before Load throws.
        /// </summary>
        Dictionary<string, string> strDic;

        public Entry()
        {

        }

        public int Id
        { 
            get
            {
                return _Id;
            }
        }


        public string Name
        { 
            get
            {
                return _Name;
            }
        }


        public string UiDialog
        { 
            get
            {
                return _UiDialog;
            }
        }



        // load an entry from a JSONObject
        public void Load(JSONObject obj)
        {
            // The array length comes from MAX_RECORD, so a new enum value placed before it gets a
            // slot automatically.
            strCol = new string[(int)_ID.MAX_RECORD];
            for (int i = 0; i < (int)_ID.MAX_RECORD; i++)
            {
                strCol[i] = string.Empty;
            }
            strDic = new Dictionary<string, string>();

            // Reset before each field, so a read that leaves str unchanged cannot carry over the
            // previous column's text.
            string str = string.Empty;
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_ID, string.Empty);
            // strDic.Add throws on a repeated key. Each KEY is added once per call, and Load
            // builds a fresh dictionary every time, so running Load again on the same entry does
            // not throw.
            strDic.Add(KEY_ID, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID, string.Empty);
            // Id is read as a number with GetField; the text forms above are kept separately.
            obj.GetField(ref _Id, KEY_ID, null);

            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_NAME, string.Empty);
            strDic.Add(KEY_NAME, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME], KEY_NAME, string.Empty);
            // Name, the name slot in strCol and GetValue(KEY_NAME) come from identical
            // GetFieldUnescape calls with the same key and default.
            obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);

            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_UI_DIALOG, string.Empty);
            strDic.Add(KEY_UI_DIALOG, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_UI_DIALOG], KEY_UI_DIALOG, string.Empty);
            obj.GetFieldUnescape(ref _UiDialog, KEY_UI_DIALOG, string.Empty);
        }


        public string GetValue(string key)
        {
            string strValue = string.Empty;
            // TryGetValue sets strValue to null on a miss, so an unknown key returns null, not the
            // empty string assigned above.
            strDic.TryGetValue(key, out strValue);
            return strValue;
        }

    }
}

/// <summary>
/// Eleven-column table with the same load path as the banner table. Numeric columns are read into
/// int or float fields, while every column also stays available as text.
/// </summary>
[Serializable]
public class ZTableAdConfig : ZTableInterface
{
    /// <summary>
    /// Data name returned by GetInstanceFile.
    /// </summary>
    const string TAB_FILE_DATA = "ad_config";

    /// <summary>
    /// Field names. They are also the strDic keys that GetValue accepts.
    /// </summary>
    public static readonly string    KEY_ID                             = "id";
    public static readonly string    KEY_GROUP_ID                       = "group_id";
    public static readonly string    KEY_PLATFORM                       = "platform";
    public static readonly string    KEY_AD_TYPE                        = "ad_type";
    public static readonly string    KEY_PARTNER                        = "partner";
    public static readonly string    KEY_UNIT                           = "unit";
    public static readonly string    KEY_IS_INIT_FLOOR                  = "is_init_floor";
    public static readonly string    KEY_IS_BIDDING                     = "is_bidding";
    public static readonly string    KEY_REFERENCE_ECPM                 = "reference_ecpm";
    public static readonly string    KEY_RETRY_COUNT                    = "retry_count";
    public static readonly string    KEY_CACHE_LIMITATION               = "cache_limitation";

    List<Entry> _entries                                                = new List<Entry>();
    Dictionary<int, Entry> _entryByID                                   = new Dictionary<int, Entry>();

    /// <summary>
    /// Indexes 0 to 10 match the eleven KEY constants, and MAX_RECORD is 11, which sizes strCol.
    /// </summary>
    public enum _ID
    {
        INVLAID_INDEX = -1,
        ID_ID = 0,
        ID_GROUP_ID = 1,
        ID_PLATFORM = 2,
        ID_AD_TYPE = 3,
        ID_PARTNER = 4,
        ID_UNIT = 5,
        ID_IS_INIT_FLOOR = 6,
        ID_IS_BIDDING = 7,
        ID_REFERENCE_ECPM = 8,
        ID_RETRY_COUNT = 9,
        ID_CACHE_LIMITATION = 10,
        MAX_RECORD,
    }

    public ZTableAdConfig()
    {

    }

    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    public List<Entry>entries
    {
        get
        {
           return _entries;
        }
    }

    /// <summary>
    /// Null for an id that was not loaded.
    /// </summary>
    public Entry GetEntryByID( int id )
    {
        Entry entry = null;
        if ( _entryByID.TryGetValue(id, out entry))
        {
            return entry;
        }

        return  null;
    }

    public void LoadTable(string content)
    {
        // Reset before parsing, so a failed parse leaves no old rows behind.
        _entries.Clear();
        _entryByID.Clear();

        JSONObject objectCSharp = LoadFromStr(content);

        if (objectCSharp != null)
        {
            // Only a top-level array is accepted; any other type throws.
            if (objectCSharp.type != JSONObject.Type.ARRAY)
            {
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", objectCSharp.type);
            }

            for (int index = 0; index < objectCSharp.Count; index++)
            {
                Entry entry = new Entry();
                entry.Load(objectCSharp[index]);
                // A repeated id throws from Dictionary.Add after the earlier rows were already
                // stored.
                _entryByID.Add(entry.Id, entry);
                _entries.Add(entry);
            }
        }
    }

    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            // Parse errors are logged and turned into null.
            JSONObject objectCSharp = JSONObject.Create(jsonStr, -2, false, false);

            return objectCSharp;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return null;
        }
    }

    public class Entry
    {
        int _Id;
        int _GroupId;
        string _Platform;
        string _AdType;
        string _Partner;
        string _Unit;
        int _IsInitFloor;
        int _IsBidding;
        float _ReferenceEcpm;
        int _RetryCount;
        int _CacheLimitation;
        /// <summary>
        /// Text of each column by _ID index.
        /// </summary>
        public string[] strCol;
        Dictionary<string, string> strDic;

        public Entry()
        {

        }

        public int Id
        { 
            get
            {
                return _Id;
            }
        }


        public int GroupId
        { 
            get
            {
                return _GroupId;
            }
        }


        public string Platform
        { 
            get
            {
                return _Platform;
            }
        }


        public string AdType
        { 
            get
            {
                return _AdType;
            }
        }


        public string Partner
        { 
            get
            {
                return _Partner;
            }
        }


        public string Unit
        { 
            get
            {
                return _Unit;
            }
        }


        public int IsInitFloor
        { 
            get
            {
                return _IsInitFloor;
            }
        }


        public int IsBidding
        { 
            get
            {
                return _IsBidding;
            }
        }


        public float ReferenceEcpm
        { 
            get
            {
                return _ReferenceEcpm;
            }
        }


        public int RetryCount
        { 
            get
            {
                return _RetryCount;
            }
        }


        public int CacheLimitation
        { 
            get
            {
                return _CacheLimitation;
            }
        }



        // load an entry from a JSONObject
        public void Load(JSONObject obj)
        {
            // Eleven slots, one per column, reset to empty strings on every Load.
            strCol = new string[(int)_ID.MAX_RECORD];
            for (int i = 0; i < (int)_ID.MAX_RECORD; i++)
            {
                strCol[i] = string.Empty;
            }
            strDic = new Dictionary<string, string>();

            string str = string.Empty;
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_ID, string.Empty);
            strDic.Add(KEY_ID, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID, string.Empty);
            // Six columns are stored as int: id, group_id, is_init_floor, is_bidding, retry_count
            // and cache_limitation. reference_ecpm is a float, and platform, ad_type, partner and
            // unit are strings.
            obj.GetField(ref _Id, KEY_ID, null);

            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_GROUP_ID, string.Empty);
            strDic.Add(KEY_GROUP_ID, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_GROUP_ID], KEY_GROUP_ID, string.Empty);
            obj.GetField(ref _GroupId, KEY_GROUP_ID, null);

            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_PLATFORM, string.Empty);
            strDic.Add(KEY_PLATFORM, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_PLATFORM], KEY_PLATFORM, string.Empty);
            obj.GetFieldUnescape(ref _Platform, KEY_PLATFORM, string.Empty);

            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_AD_TYPE, string.Empty);
            strDic.Add(KEY_AD_TYPE, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_AD_TYPE], KEY_AD_TYPE, string.Empty);
            obj.GetFieldUnescape(ref _AdType, KEY_AD_TYPE, string.Empty);

            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_PARTNER, string.Empty);
            strDic.Add(KEY_PARTNER, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_PARTNER], KEY_PARTNER, string.Empty);
            obj.GetFieldUnescape(ref _Partner, KEY_PARTNER, string.Empty);

            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_UNIT, string.Empty);
            strDic.Add(KEY_UNIT, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_UNIT], KEY_UNIT, string.Empty);
            obj.GetFieldUnescape(ref _Unit, KEY_UNIT, string.Empty);

            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_IS_INIT_FLOOR, string.Empty);
            strDic.Add(KEY_IS_INIT_FLOOR, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_IS_INIT_FLOOR], KEY_IS_INIT_FLOOR, string.Empty);
            obj.GetField(ref _IsInitFloor, KEY_IS_INIT_FLOOR, null);

            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_IS_BIDDING, string.Empty);
            strDic.Add(KEY_IS_BIDDING, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_IS_BIDDING], KEY_IS_BIDDING, string.Empty);
            obj.GetField(ref _IsBidding, KEY_IS_BIDDING, null);

            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_REFERENCE_ECPM, string.Empty);
            strDic.Add(KEY_REFERENCE_ECPM, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REFERENCE_ECPM], KEY_REFERENCE_ECPM, string.Empty);
            // The one float column, read into a float field by GetField.
            obj.GetField(ref _ReferenceEcpm, KEY_REFERENCE_ECPM, null);

            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_RETRY_COUNT, string.Empty);
            strDic.Add(KEY_RETRY_COUNT, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_RETRY_COUNT], KEY_RETRY_COUNT, string.Empty);
            obj.GetField(ref _RetryCount, KEY_RETRY_COUNT, null);

            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_CACHE_LIMITATION, string.Empty);
            strDic.Add(KEY_CACHE_LIMITATION, str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CACHE_LIMITATION], KEY_CACHE_LIMITATION, string.Empty);
            obj.GetField(ref _CacheLimitation, KEY_CACHE_LIMITATION, null);
        }


        public string GetValue(string key)
        {
            string strValue = string.Empty;
            // A key outside the KEY constants returns null, because TryGetValue resets strValue on
            // a miss.
            strDic.TryGetValue(key, out strValue);
            return strValue;
        }

    }
}


// ----- End of File -------------
