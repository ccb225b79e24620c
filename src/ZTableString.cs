/*
 * Loads a JSON array of string-table rows into one Entry per row and indexes those entries by
 * their id. LoadTable clears both collections and parses the text through LoadFromStr. It rejects
 * a root that is not an array, then loads each element into a new Entry. Each Entry reads the same
 * seventeen keys into three stores: a key-to-value dictionary, a column array indexed by _ID, and
 * a named backing field. Callers get a row with GetEntryByID and then read a column by property,
 * by strCol index or by GetValue with a key name.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

//
//功能说明：字符串表 STRING.TXT 对应的数据结构
//

[System.Serializable]
public class ZTableString : ZTableInterface
{
    /// <summary>
    /// These strings are both the JSON field names that Load reads and the keys of each Entry's
    /// strDic, so GetValue must be called with one of them.
    /// </summary>
    public static readonly string KEY_ID = "id";
    public static readonly string KEY_NAME = "name";
    public static readonly string KEY_STATUS = "status";
    public static readonly string KEY_EN = "en";
    public static readonly string KEY_CHS = "chs";
    public static readonly string KEY_CH = "ch";
    public static readonly string KEY_FR = "fr";
    public static readonly string KEY_KR = "kr";
    public static readonly string KEY_DE = "de";
    public static readonly string KEY_JP = "jp";
    public static readonly string KEY_ES = "es";
    public static readonly string KEY_RU = "ru";
    public static readonly string KEY_TH = "th";
    public static readonly string KEY_PT = "pt";
    public static readonly string KEY_DU = "du";
    public static readonly string KEY_IN = "in";
    public static readonly string KEY_IT = "it";

    /// <summary>
    /// Column positions in Entry.strCol follow the same order as the KEY_ constants, and MAX_RECORD
    /// (17) equals the array size hard-coded in Load, so adding a column means changing the
    /// constants, this enum and that size together.
    /// </summary>
    public enum _ID
    {
        INVLAID_INDEX = -1,
        ID_ID = 0,
        ID_NAME = 1,
        ID_STATUS = 2,
        ID_EN = 3,
        ID_CHS = 4,
        ID_CH = 5,
        ID_FR = 6,
        ID_KR = 7,
        ID_DE = 8,
        ID_JP = 9,
        ID_ES = 10,
        ID_RU = 11,
        ID_TH = 12,
        ID_PT = 13,
        ID_DU = 14,
        ID_IN = 15,
        ID_IT = 16,
        MAX_RECORD = 17,
    }

    /// <summary>
    /// One row of the table, filled only by Load; before Load runs, every field, strCol and strDic
    /// are null.
    /// </summary>
    public class Entry
    {
        private string _Id;
        private string _Name;
        private string _Status;
        private string _En;
        private string _Chs;
        private string _Ch;
        private string _Fr;
        private string _Kr;
        private string _De;
        private string _Jp;
        private string _Es;
        private string _Ru;
        private string _Th;
        private string _Pt;
        private string _Du;
        private string _In;
        private string _It;
        /// <summary>
        /// Indexed by casting an _ID value, e.g. strCol[(int)_ID.ID_FR] is slot 6 and holds the
        /// "fr" value.
        /// </summary>
        public string[] strCol;
        /// <summary>
        /// Created only in Load, so GetValue must not be called on an Entry that has not been
        /// loaded.
        /// </summary>
        private Dictionary<string, string>  strDic;
        public Entry()
        {

        }

        //属性
        public string Id
        {
            get { return _Id; }
        }

        public string Name
        {
            get { return _Name; }
        }

        public string Status
        {
            get { return _Status; }
        }

        public string En
        {
            get { return _En; }
        }

        public string Chs
        {
            get { return _Chs; }
        }

        public string Ch
        {
            get { return _Ch; }
        }

        public string Fr
        {
            get { return _Fr; }
        }

        public string Kr
        {
            get { return _Kr; }
        }

        public string De
        {
            get { return _De; }
        }

        public string Jp
        {
            get { return _Jp; }
        }

        public string Es
        {
            get { return _Es; }
        }

        public string Ru
        {
            get { return _Ru; }
        }

        public string Th
        {
            get { return _Th; }
        }

        public string Pt
        {
            get { return _Pt; }
        }

        public string Du
        {
            get { return _Du; }
        }

        public string In
        {
            get { return _In; }
        }

        public string It
        {
            get { return _It; }
        }

        //加载数据
        public void Load(JSONObject obj)
        {
            // 17 slots, one per column from ID_ID (0) to ID_IT (16), each starting as an empty
            // string rather than null.
            strCol = new string[17];
            for (int i = 0; i < 17; i++)
            {
                strCol[i] = string.Empty;
            }

            // A fresh dictionary on every Load, so loading the same Entry twice does not hit
            // Dictionary.Add's duplicate-key exception.
            strDic = new Dictionary<string, string>();
            string value = string.Empty;

            // Reset before each read so one key's result is never carried into the next key.
            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_ID, string.Empty);
            strDic.Add(KEY_ID, value);
            // Each key is read three times, into strDic, strCol and the backing field; a change to
            // one column's read has to be made in all three places to keep them in step.
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID, string.Empty);
            obj.GetFieldUnescape(ref _Id,  KEY_ID, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_NAME, string.Empty);
            strDic.Add(KEY_NAME, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME], KEY_NAME, string.Empty);
            obj.GetFieldUnescape(ref _Name,  KEY_NAME, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_STATUS, string.Empty);
            strDic.Add(KEY_STATUS, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_STATUS], KEY_STATUS, string.Empty);
            obj.GetFieldUnescape(ref _Status,  KEY_STATUS, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_EN, string.Empty);
            strDic.Add(KEY_EN, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_EN], KEY_EN, string.Empty);
            obj.GetFieldUnescape(ref _En,  KEY_EN, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_CHS, string.Empty);
            strDic.Add(KEY_CHS, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CHS], KEY_CHS, string.Empty);
            obj.GetFieldUnescape(ref _Chs,  KEY_CHS, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_CH, string.Empty);
            strDic.Add(KEY_CH, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CH], KEY_CH, string.Empty);
            obj.GetFieldUnescape(ref _Ch,  KEY_CH, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_FR, string.Empty);
            strDic.Add(KEY_FR, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_FR], KEY_FR, string.Empty);
            obj.GetFieldUnescape(ref _Fr,  KEY_FR, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_KR, string.Empty);
            strDic.Add(KEY_KR, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_KR], KEY_KR, string.Empty);
            obj.GetFieldUnescape(ref _Kr,  KEY_KR, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_DE, string.Empty);
            strDic.Add(KEY_DE, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DE], KEY_DE, string.Empty);
            obj.GetFieldUnescape(ref _De,  KEY_DE, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_JP, string.Empty);
            strDic.Add(KEY_JP, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_JP], KEY_JP, string.Empty);
            obj.GetFieldUnescape(ref _Jp,  KEY_JP, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_ES, string.Empty);
            strDic.Add(KEY_ES, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ES], KEY_ES, string.Empty);
            obj.GetFieldUnescape(ref _Es,  KEY_ES, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_RU, string.Empty);
            strDic.Add(KEY_RU, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_RU], KEY_RU, string.Empty);
            obj.GetFieldUnescape(ref _Ru,  KEY_RU, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_TH, string.Empty);
            strDic.Add(KEY_TH, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_TH], KEY_TH, string.Empty);
            obj.GetFieldUnescape(ref _Th,  KEY_TH, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_PT, string.Empty);
            strDic.Add(KEY_PT, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_PT], KEY_PT, string.Empty);
            obj.GetFieldUnescape(ref _Pt,  KEY_PT, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_DU, string.Empty);
            strDic.Add(KEY_DU, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DU], KEY_DU, string.Empty);
            obj.GetFieldUnescape(ref _Du,  KEY_DU, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_IN, string.Empty);
            strDic.Add(KEY_IN, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_IN], KEY_IN, string.Empty);
            obj.GetFieldUnescape(ref _In,  KEY_IN, string.Empty);

            value = string.Empty;
            obj.GetFieldUnescape(ref value, KEY_IT, string.Empty);
            strDic.Add(KEY_IT, value);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_IT], KEY_IT, string.Empty);
            obj.GetFieldUnescape(ref _It,  KEY_IT, string.Empty);

        }
        /// <summary>
        /// Looks a value up by JSON key name, e.g. GetValue("fr") returns the same text as Fr and
        /// strCol[6].
        /// </summary>
        public string GetValue(string key)
        {
            string ret = string.Empty;
        
            // On a miss, TryGetValue sets ret to null, so an unknown key returns null, not the
            // empty string set above.
            strDic.TryGetValue(key, out ret);
            return ret;
        }

    }

    /// <summary>
    /// Returned by GetInstanceFile as the name of this table's data source.
    /// </summary>
    private const string TAB_FILE_DATA = "string";

    public ZTableString()
    {

    }
    
    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    //字段
    private List<Entry> _entries = new List<Entry>();
    /// <summary>
    /// Keyed by each Entry's Id, filled alongside _entries in the same loop, so both hold the same
    /// rows.
    /// </summary>
    private Dictionary<string, Entry> _entryByID = new Dictionary<string, Entry>();

    //属性
    public List<Entry> entries
    {
        get { return _entries; }
    }

    //按ID取条目
    public Entry GetEntryByID( string id )
    {
        // Returns null for an id not in the table; a null id makes Dictionary.TryGetValue throw
        // ArgumentNullException.
        Entry result = null;
        if( _entryByID.TryGetValue( id, out result ) )
            return result;
        return null;
    }
    
    //加载预定义数据
    public void LoadTable( string content )
    {
        //清空
        _entries.Clear();
        // Both collections are emptied before parsing, so a reload replaces the old rows rather
        // than appending, and a parse failure leaves the table empty.
        _entryByID.Clear();

        // Null here means the parse failed and the error has already been logged, so the method
        // returns with no rows instead of throwing.
        JSONObject root = LoadFromStr(content);
        if( root != null )
        {
            // An object or scalar at the root stops the load with the exception that
            // ZTableException.ErrorReader builds, reporting the actual type.
            if( root.type != JSONObject.Type.ARRAY )
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", root.type);

            for(int i=0;i<root.Count;i++)
            {
                Entry entry = new Entry();
                entry.Load(root[i]);
                // Indexed before the list add: a repeated id throws here and ends the load, so the
                // duplicate row is in neither collection while earlier rows stay in both.
                _entryByID.Add(entry.Id, entry);
                _entries.Add(entry);
            }
        }
    }

    /// <summary>
    /// Wraps JSONObject.Create so that a parse exception is logged with Debug.LogError and turned
    /// into a null return.
    /// </summary>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            return  JSONObject.Create(jsonStr, -2, false, false);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            return null;
        }
    }
}
