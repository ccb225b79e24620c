/*
 * Loads the new_feature table from a JSON array into Entry rows, kept both in load order and by
 * string id. LoadTable clears both collections, parses the text through LoadFromStr, and hands
 * each array element to Entry.Load, which reads seven keys. Each key's value is stored three ways:
 * as raw text in a key dictionary for GetValue, as text in strCol indexed by _ID, and in a typed
 * field behind a read-only property. unlock_level and is_showed_ui are read as ints.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class ZTableNewFeature : ZTableInterface
{
    /// <summary>
    /// Column positions within strCol. MAX_RECORD is the column count, 7, and sizes that array.
    /// </summary>
    public enum _ID
    {
        INVLAID_INDEX = -1,
        ID_ID = 0,
        ID_NAME = 1,
        ID_UNLOCK_LEVEL = 2,
        ID_IS_SHOWED_UI = 3,
        ID_FEATURE_ICON = 4,
        ID_FEATURE_TITLE = 5,
        ID_FEATURE_DESC = 6,
        MAX_RECORD = 7,
    }

    /// <summary>
    /// JSON key names read by Entry.Load. The same strings key the per-entry dictionary used by
    /// GetValue.
    /// </summary>
    public static readonly string KEY_ID = "id";
    public static readonly string KEY_NAME = "name";
    public static readonly string KEY_UNLOCK_LEVEL = "unlock_level";
    public static readonly string KEY_IS_SHOWED_UI = "is_showed_ui";
    public static readonly string KEY_FEATURE_ICON = "feature_icon";
    public static readonly string KEY_FEATURE_TITLE = "feature_title";
    public static readonly string KEY_FEATURE_DESC = "feature_desc";
    
    public class Entry
    {
        private string _Id;
        private string _Name;
        private int _UnlockLevel;
        private int _IsShowedUi;
        private string _FeatureIcon;
        private string _FeatureTitle;
        private string _FeatureDesc;
        /// <summary>
        /// Raw text per column, indexed by _ID and filled with empty strings before any key is
        /// read.
        /// </summary>
        public string[] strCol;
        /// <summary>
        /// Maps each key to its raw text, one entry per key read in Load, and is created fresh on
        /// each Load.
        /// </summary>
        private Dictionary<string, string> strDic;
        public string Id
        {
            get { return _Id; }
        }

        public string Name
        {
            get { return _Name; }
        }

        public int UnlockLevel
        {
            get { return _UnlockLevel; }
        }

        public int IsShowedUi
        {
            get { return _IsShowedUi; }
        }

        public string FeatureIcon
        {
            get { return _FeatureIcon; }
        }

        public string FeatureTitle
        {
            get { return _FeatureTitle; }
        }

        public string FeatureDesc
        {
            get { return _FeatureDesc; }
        }


        /// <summary>
        /// Must run before GetValue, which reads strDic. Calling Load again replaces strCol and
        /// strDic with new instances.
        /// </summary>
        public void Load(JSONObject obj)
        {
            strCol = new string[(int)_ID.MAX_RECORD];
            for (int i = 0; i < (int)_ID.MAX_RECORD; i++)
            {
                strCol[i] = string.Empty;
            }
            strDic = new Dictionary<string, string>();
            string strValue = string.Empty;
            
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ID, string.Empty);
            strDic.Add(KEY_ID, strValue);
            
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID, string.Empty);
            obj.GetFieldUnescape(ref _Id, KEY_ID, string.Empty);
            
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_NAME, string.Empty);
            strDic.Add(KEY_NAME, strValue);
            
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME], KEY_NAME, string.Empty);
            obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);
            
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_UNLOCK_LEVEL, string.Empty);
            strDic.Add(KEY_UNLOCK_LEVEL, strValue);
            
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_UNLOCK_LEVEL], KEY_UNLOCK_LEVEL, string.Empty);
            // The int fields use GetField instead of the string reads, so only the strCol and
            // strDic copies keep the raw text.
            obj.GetField(ref _UnlockLevel, KEY_UNLOCK_LEVEL);
            
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_IS_SHOWED_UI, string.Empty);
            strDic.Add(KEY_IS_SHOWED_UI, strValue);
            
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_IS_SHOWED_UI], KEY_IS_SHOWED_UI, string.Empty);
            obj.GetField(ref _IsShowedUi, KEY_IS_SHOWED_UI);
            
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_FEATURE_ICON, string.Empty);
            strDic.Add(KEY_FEATURE_ICON, strValue);
            
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_FEATURE_ICON], KEY_FEATURE_ICON, string.Empty);
            obj.GetFieldUnescape(ref _FeatureIcon, KEY_FEATURE_ICON, string.Empty);
            
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_FEATURE_TITLE, string.Empty);
            strDic.Add(KEY_FEATURE_TITLE, strValue);
            
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_FEATURE_TITLE], KEY_FEATURE_TITLE, string.Empty);
            obj.GetFieldUnescape(ref _FeatureTitle, KEY_FEATURE_TITLE, string.Empty);
            
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_FEATURE_DESC, string.Empty);
            strDic.Add(KEY_FEATURE_DESC, strValue);
            
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_FEATURE_DESC], KEY_FEATURE_DESC, string.Empty);
            obj.GetFieldUnescape(ref _FeatureDesc, KEY_FEATURE_DESC, string.Empty);
            
        }

        /// <summary>
        /// Returns the raw text stored for a key in Load. For a key Load did not add, TryGetValue
        /// sets target to null, so null comes back rather than an empty string.
        /// </summary>
        public string GetValue(string key)
        {
            string target = string.Empty;
            strDic.TryGetValue(key, out target);
            return target;
        }
    }

    const string TAB_FILE_DATA = "new_feature";
    List<Entry> _entries = new List<Entry>();
    Dictionary<string, Entry> _entryByID = new Dictionary<string, Entry>();
    /// <summary>
    /// Name of the table's data file, new_feature.
    /// </summary>
    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    public List<Entry> entries
    {
        get { return _entries; }
    }

    /// <summary>
    /// Returns null when no row has the id. A null id makes the dictionary lookup throw
    /// ArgumentNullException.
    /// </summary>
    public Entry GetEntryByID(string id)
    {
        Entry target = null;
        if(_entryByID.TryGetValue(id, out target))
        {
            return target;
        }
        return null;
    }

    /// <summary>
    /// Earlier rows are dropped first, so unparsable text leaves the table empty rather than stale.
    /// Content that parses to anything other than an array throws ZTableException.
    /// </summary>
    public void LoadTable(string content)
    {
        _entries.Clear();
        _entryByID.Clear();
        JSONObject jsonObject = LoadFromStr(content);
        if (null != jsonObject)
        {
            if (jsonObject.type != JSONObject.Type.ARRAY)
            {
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonObject.type);
            }

            for (int i = 0; i < jsonObject.Count; i++)
            {
                Entry record = new Entry();
                record.Load(jsonObject[i]);
                // The row is added to the id map before the list. A repeated id makes
                // Dictionary.Add throw, so that row never reaches the list while earlier rows
                // remain.
                _entryByID.Add(record.Id, record);
                _entries.Add(record);
            }
        }
    }

    /// <summary>
    /// Parse failures are logged and turned into null, which LoadTable treats as an empty table.
    /// </summary>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            JSONObject jsonObject = JSONObject.Create(jsonStr, -2, false, false);
            return jsonObject;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return null;
        }
    }
}
