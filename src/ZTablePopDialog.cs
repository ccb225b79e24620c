/*
 * Loads the pop_dialog table from a JSON array, making one Entry per element and indexing it both
 * in file order and by Id. Each Entry keeps typed fields, plus the raw strings in an array indexed
 * by _ID and a dictionary keyed by column name. Condition and Event are parsed case-insensitively
 * from enum names and fall back to NULL, with the exception logged. Lookups return nothing until
 * LoadTable has run.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ZTablePopDialog : ZTableInterface
{
    /// <summary>
    /// Column indexes into strCol. With INVLAID_INDEX at -1, ID_ID is 0 and MAX_RECORD is 6, the
    /// column count that sizes the array.
    /// </summary>
    public enum _ID
    {
        INVLAID_INDEX = -1,
        ID_ID,
        ID_NAME,
        ID_CONDITION,
        ID_EVENT,
        ID_EAT,
        ID_ORDER,
        MAX_RECORD
    };

    /// <summary>
    /// Name handed back by GetInstanceFile.
    /// </summary>
    const string TAB_FILE_DATA = "pop_dialog";


    /// <summary>
    /// Both collections are filled together in LoadTable, so the list keeps file order and the
    /// dictionary gives lookup by Id.
    /// </summary>
    private List<ZTablePopDialog.Entry> _entries = new List<ZTablePopDialog.Entry>();
    private Dictionary<int, ZTablePopDialog.Entry> _entryByID = new Dictionary<int, ZTablePopDialog.Entry>();


    public static readonly 		string KEY_ID 			= "id";
    public static readonly 		string KEY_NAME 			= "name";
    public static readonly 		string KEY_CONDITION 			= "condition";
    public static readonly 		string KEY_EVENT 			= "event";
    public static readonly 		string KEY_EAT 			= "eat";
    public static readonly 		string KEY_ORDER 			= "order";


    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    public List<ZTablePopDialog.Entry> entries
    {
        get { return _entries; }
    }

    /// <summary>
    /// Returns null for an id that is not loaded.
    /// </summary>
    public Entry GetEntryByID(int id)
    {
        Entry res = null;
        if (_entryByID.TryGetValue(id, out res)) return res;

        return null;
    }

    public void LoadTable(string content)
    {
        //load JSONObject and parse it
        _entries.Clear();
        // Both are cleared first, so a reload replaces the old rows rather than adding to them.
        _entryByID.Clear();

        // Text that fails to parse yields null here, which leaves the table empty without
        // throwing.
        JSONObject jsonObject = this.LoadFromStr(content);

        if (jsonObject != null)
        {
            if (jsonObject.type != JSONObject.Type.ARRAY)
            {
                // Any JSON that parses but is not an array stops the load with an exception.
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonObject.type);
            }

            for (int i = 0; i < jsonObject.Count; ++i)
            {
                ZTablePopDialog.Entry newEntry = new ZTablePopDialog.Entry();

                newEntry.Load(jsonObject[i]);
                // Ids must be unique: Dictionary.Add throws on a duplicate before that entry
                // reaches the list, and the rows loaded before it stay.
                _entryByID.Add(newEntry.Id, newEntry); // put to the dict

                _entries.Add(newEntry); // put to the list
            }
        }
    } //end function LoadTable

    //convert string to JSONObject
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            // Any exception from parsing is logged and turned into a null return.
            JSONObject info = JSONObject.Create(jsonStr);
            return info;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
            return null;
        }
    }

    public class Entry
    {
        int _Id;
        string _Name;
        ZPopDialogLogic.PopCondition _Condition;
        ZPopDialogLogic.PopEvent _Event;
        int _Eat;
        int _Order;

        /// <summary>
        /// One raw string per column, indexed by _ID.
        /// </summary>
        public string[] strCol = null; // string value cols
        Dictionary<string, string> strDic = null;


        #region publicMember Function

        public int Id
        {
            get { return _Id; }
        }

        public string Name
        {
            get { return _Name; }
        }

        public ZPopDialogLogic.PopCondition Condition
        {
            get { return _Condition; }
        }

        public ZPopDialogLogic.PopEvent Event
        {
            get { return _Event; }
        }

        public int Eat
        {
            get { return _Eat; }
        }

        public int Order
        {
            get { return _Order; }
        }


        #endregion

        public void Load(JSONObject obj)
        {
            // Every cell starts as an empty string, so a key missing from the row reads as empty.
            strCol = new string[(int)_ID.MAX_RECORD];
            for (int i = 0; i < (int)_ID.MAX_RECORD; ++i) strCol[i] = string.Empty;
            strDic = new Dictionary<string, string>();

            string strValue = string.Empty;

            strValue = string.Empty;
            // Each column is read up to three ways: into strDic, into its strCol cell, and into
            // the typed field where there is one.
            obj.GetFieldUnescape(ref strValue, ZTablePopDialog.KEY_ID, string.Empty);
            strDic.Add(ZTablePopDialog.KEY_ID, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], ZTablePopDialog.KEY_ID, string.Empty);
            obj.GetField(ref _Id, ZTablePopDialog.KEY_ID);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, ZTablePopDialog.KEY_NAME, string.Empty);
            strDic.Add(ZTablePopDialog.KEY_NAME, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME], ZTablePopDialog.KEY_NAME, string.Empty);
            obj.GetFieldUnescape(ref _Name, ZTablePopDialog.KEY_NAME, string.Empty);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, ZTablePopDialog.KEY_CONDITION, string.Empty);
            strDic.Add(ZTablePopDialog.KEY_CONDITION, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CONDITION], ZTablePopDialog.KEY_CONDITION, string.Empty);

            try
            {
                // Uses the field's raw str, not the unescaped one. An absent field gives an empty
                // string, which Enum.Parse rejects with ArgumentException, so the result is NULL.
                // A numeric string parses as the underlying value.
                _Condition = (ZPopDialogLogic.PopCondition)Enum.Parse(typeof(ZPopDialogLogic.PopCondition), obj.GetField(ZTablePopDialog.KEY_CONDITION) != null ? obj.GetField(ZTablePopDialog.KEY_CONDITION).str : string.Empty, true);
            }
            catch (ArgumentException e)
            {
                UnityEngine.Debug.LogException(e);
                _Condition = ZPopDialogLogic.PopCondition.NULL;
            }
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, ZTablePopDialog.KEY_EVENT, string.Empty);
            strDic.Add(ZTablePopDialog.KEY_EVENT, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_EVENT], ZTablePopDialog.KEY_EVENT, string.Empty);

            try
            {
                // Same parsing and NULL fallback as Condition, applied to the event column.
                _Event = (ZPopDialogLogic.PopEvent)Enum.Parse(typeof(ZPopDialogLogic.PopEvent), obj.GetField(ZTablePopDialog.KEY_EVENT) != null ? obj.GetField(ZTablePopDialog.KEY_EVENT).str : string.Empty, true);
            }
            catch (ArgumentException e)
            {
                UnityEngine.Debug.LogException(e);
                _Event = ZPopDialogLogic.PopEvent.NULL;
            }
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, ZTablePopDialog.KEY_EAT, string.Empty);
            strDic.Add(ZTablePopDialog.KEY_EAT, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_EAT], ZTablePopDialog.KEY_EAT, string.Empty);
            obj.GetField(ref _Eat, ZTablePopDialog.KEY_EAT);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, ZTablePopDialog.KEY_ORDER, string.Empty);
            strDic.Add(ZTablePopDialog.KEY_ORDER, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ORDER], ZTablePopDialog.KEY_ORDER, string.Empty);
            obj.GetField(ref _Order, ZTablePopDialog.KEY_ORDER);
        }

        /// <summary>
        /// For an unknown key, TryGetValue sets res to null, so the result is null, not the empty
        /// string it started as.
        /// </summary>
        public string GetValue(string key)
        {
            string res = string.Empty;
            strDic.TryGetValue(key, out res);
            return res;
        }
    }

}
