/*
 * Loads a JSON array of rows with id, value and strict columns into Entry objects, each kept both
 * in an ordered list and in a lookup keyed by its integer id. LoadTable empties both collections,
 * parses the text through LoadFromStr, then lets each Entry read its own columns from one array
 * element. A parse exception is logged and leaves the table empty, while a root that is not an
 * array throws ZTableException. Each Entry keeps typed fields plus two raw-text views of the same
 * columns: an array indexed by _ID and a dictionary keyed by column name.
 */
using System;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class ZTableBadWords : ZTableInterface
{
    #region ENUM
    /// <summary>
    /// Positions of each column in Entry.strCol; MAX_RECORD is the column count and sizes that
    /// array, so a new column needs its own value below MAX_RECORD and MAX_RECORD raised to match.
    /// </summary>
    public enum _ID
    {
        INVLAID_INDEX = -1,

        ID_ID = 0,
        ID_VALUE = 1,
        ID_STRICT = 2,

        MAX_RECORD = 3
    }
    #endregion

    private const string TAB_FILE_DATA = "bad_words";
    private List<Entry> _entries = new List<Entry>();
    private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    #region Column Key string

    public static readonly string KEY_ID = "id";
    public static readonly string KEY_VALUE = "value";
    public static readonly string KEY_STRICT = "strict";
    #endregion

    public List<Entry> entries { get { return _entries; } }

    /// <summary>
    /// Returns null instead of throwing when no loaded row carries the id.
    /// </summary>
    public Entry GetEntryByID(int id)
    {
        Entry entry = null;
        if (_entryByID.TryGetValue(id, out entry))
        {
            return entry;
        }

        return null;
    }

    #region implement interface ZTableInterface
    public void LoadTable(string content)
    {
        // Clearing first makes a reload replace the previous rows rather than merge with them.
        _entries.Clear();
        _entryByID.Clear();

        JSONObject jsonData = LoadFromStr(content);
        if (jsonData != null)
        {
            if (jsonData.type != JSONObject.Type.ARRAY)
            {
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonData.type);
            }

            for (int i = 0; i < jsonData.Count; ++i)
            {
                var entry = new Entry();
                entry.Load(jsonData[i]);
                // Dictionary.Add throws on a repeated id and aborts the load; rows before it stay
                // loaded, and the failing row lands in neither collection because it is added to
                // the lookup before the list.
                _entryByID.Add(entry.Id, entry);
                _entries.Add(entry);
            }
        }

    }
    #endregion

    #region Json
    public JSONObject LoadFromStr(string jsonStr)
    {
        // Any exception from parsing is caught and logged, and null is returned, which LoadTable
        // treats as a table with no rows.
        try
        {
            JSONObject json = JSONObject.Create(jsonStr, -2, false, false);
            return json;
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError(ex.Message);
        }

        return null;
    }
    #endregion

    /// <summary>
    /// One row of the table; Load must run before GetValue or strCol is used, since both views are
    /// created there.
    /// </summary>
    public class Entry
    {
        #region Column declaration
        private int _Id;
        private string _Value;
        private int _Strict;
        public string[] strCol;
        private Dictionary<string, string> strDic;
        #endregion

        public Entry()
        {
        }

        #region Column
        public int Id { get { return _Id; } }
        public string Value { get { return _Value; } }
        public int Strict { get { return _Strict; } }
        #endregion
        #region Operation funcion
        public void Load(JSONObject obj)
        {
            // Every slot is pre-filled with an empty string before the columns are read into their
            // _ID positions.
            strCol = new string[(int)_ID.MAX_RECORD];
            for (int i = 0; i < (int)_ID.MAX_RECORD; ++i)
                strCol[i] = string.Empty;
            strDic = new Dictionary<string, string>();
            string strTempValue = string.Empty;

            #region Parse
            strTempValue = string.Empty;
			// Each column is read three times: unescaped text into strDic, unescaped text into
			// strCol at its _ID index, then a typed value into the backing field.
			obj.GetFieldUnescape(ref strTempValue,KEY_ID, string.Empty);
			// strDic is recreated on every Load, so each key is added once and Add cannot hit a
			// duplicate.
			strDic.Add(KEY_ID, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID);
            obj.GetField(ref _Id, KEY_ID);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_VALUE, string.Empty);
			strDic.Add(KEY_VALUE, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_VALUE], KEY_VALUE);
            obj.GetFieldUnescape(ref _Value, KEY_VALUE);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_STRICT, string.Empty);
			strDic.Add(KEY_STRICT, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_STRICT], KEY_STRICT);
            obj.GetField(ref _Strict, KEY_STRICT);
            #endregion
        }

        /// <summary>
        /// An unknown key yields null, not the empty string, because TryGetValue sets its out value
        /// to default on a miss.
        /// </summary>
        public string GetValue(string key)
        {
            string value = string.Empty;
            strDic.TryGetValue(key, out value);
            return value;
        }
        #endregion
    }
}
