/*
 * Holds the daily quest table loaded from a JSON array. LoadTable parses the text, builds one
 * Entry per element, and indexes the entries both in file order and by id. Entry.Load reads every
 * known key three ways: as an unescaped string in a name-keyed dictionary, as a raw string in
 * strCol at the index given by _ID, and as a typed field exposed through a read-only property.
 * Callers look rows up with GetEntryByID or iterate entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZTableDailyQuest : ZTableInterface
{
	#region Static Name
    /// <summary>
    /// JSON key names; each Entry field is read from the key of the same meaning.
    /// </summary>
    public static readonly string KEY_ID = "id";
    public static readonly string KEY_NAME = "name";
    public static readonly string KEY_DESC = "desc";
    public static readonly string KEY_ICON = "icon";
    public static readonly string KEY_TYPE = "type";
    public static readonly string KEY_PARAM = "param";
    public static readonly string KEY_RELEVANT_DIALOG = "relevant_dialog";
    public static readonly string KEY_ORDER = "order";
    public static readonly string KEY_REWARD_ACTIVITY = "reward_activity";
    public static readonly string KEY_REWARD_ITEM_1 = "reward_item_1";
    public static readonly string KEY_REWARD_ITEM_NUM_1 = "reward_item_num_1";
	#endregion

    /// <summary>
    /// Sets the column order of strCol, and MAX_RECORD, the column count, sizes the array. A new
    /// column needs a key, an enum member placed before MAX_RECORD and a matching read in Load.
    /// </summary>
    public enum _ID //column id in '*.txt'
    {
        INVLAID_INDEX = -1,
        ID_ID = 0,
        ID_NAME,
        ID_DESC,
        ID_ICON,
        ID_TYPE,
        ID_PARAM,
        ID_RELEVANT_DIALOG,
        ID_ORDER,
        ID_REWARD_ACTIVITY,
        ID_REWARD_ITEM_1,
        ID_REWARD_ITEM_NUM_1,
        MAX_RECORD
    }

    public class Entry
    {

        private int _Id;
        private string _Name;
        private string _Desc;
        private string _Icon;
        private int _Type;
        private int _Param;
        private string _RelevantDialog;
        private int _Order;
        private int _RewardActivity;
        private int _RewardItem1;
        private int _RewardItemNum1;

		/// <summary>
		/// Raw string per column, indexed by _ID values; every slot is set to string.Empty before
		/// the reads.
		/// </summary>
		public string[] strCol; //原始行数据
        /// <summary>
        /// Maps key name to its unescaped string value; read by GetValue.
        /// </summary>
        private Dictionary<string, string> strDic; //名字索引
		#region Property
        public int Id { get { return _Id; } }
        public string Name { get { return _Name; } }
        public string Desc { get { return _Desc; } }
        public string Icon { get { return _Icon; } }
        public int Type { get { return _Type; } }
        public int Param { get { return _Param; } }
        public string RelevantDialog { get { return _RelevantDialog; } }
        public int Order { get { return _Order; } }
        public int RewardActivity { get { return _RewardActivity; } }
        public int RewardItem1 { get { return _RewardItem1; } }
        public int RewardItemNum1 { get { return _RewardItemNum1; } }
		#endregion

        public void Load(JSONObject obj)
        {
            strCol = new string[(int)ZTableDailyQuest._ID.MAX_RECORD];
			for (int i = 0; i < (int)ZTableDailyQuest._ID.MAX_RECORD; ++i)
			{
			   strCol[i] = string.Empty;
			}
 
			strDic = new Dictionary<string, string>();			   
            string s = string.Empty;
            s = string.Empty;
            
            // The id is read as a string for strDic and strCol, then as an int into _Id. The other
            // columns repeat this pattern, with GetField for numeric columns and GetFieldUnescape
            // for text ones.
            obj.GetFieldUnescape(ref s, ZTableDailyQuest.KEY_ID, string.Empty);
			// Dictionary.Add throws on a repeated key, so each key constant may be added only once
			// in Load.
			strDic.Add(ZTableDailyQuest.KEY_ID, s);
            
            // Index 0 matches _ID.ID_ID, and each later column uses its enum member's index, 1
            // through 10.
            obj.GetFieldUnescape(ref strCol[0], ZTableDailyQuest.KEY_ID, string.Empty);
            obj.GetField(ref _Id, ZTableDailyQuest.KEY_ID, null);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableDailyQuest.KEY_NAME, string.Empty);
			strDic.Add(ZTableDailyQuest.KEY_NAME, s);
            
            obj.GetFieldUnescape(ref strCol[1], ZTableDailyQuest.KEY_NAME, string.Empty);
            obj.GetFieldUnescape(ref _Name, ZTableDailyQuest.KEY_NAME, string.Empty);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableDailyQuest.KEY_DESC, string.Empty);
			strDic.Add(ZTableDailyQuest.KEY_DESC, s);
            
            obj.GetFieldUnescape(ref strCol[2], ZTableDailyQuest.KEY_DESC, string.Empty);
            obj.GetFieldUnescape(ref _Desc, ZTableDailyQuest.KEY_DESC, string.Empty);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableDailyQuest.KEY_ICON, string.Empty);
			strDic.Add(ZTableDailyQuest.KEY_ICON, s);
            
            obj.GetFieldUnescape(ref strCol[3], ZTableDailyQuest.KEY_ICON, string.Empty);
            obj.GetFieldUnescape(ref _Icon, ZTableDailyQuest.KEY_ICON, string.Empty);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableDailyQuest.KEY_TYPE, string.Empty);
			strDic.Add(ZTableDailyQuest.KEY_TYPE, s);
            
            obj.GetFieldUnescape(ref strCol[4], ZTableDailyQuest.KEY_TYPE, string.Empty);
            obj.GetField(ref _Type, ZTableDailyQuest.KEY_TYPE, null);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableDailyQuest.KEY_PARAM, string.Empty);
			strDic.Add(ZTableDailyQuest.KEY_PARAM, s);
            
            obj.GetFieldUnescape(ref strCol[5], ZTableDailyQuest.KEY_PARAM, string.Empty);
            obj.GetField(ref _Param, ZTableDailyQuest.KEY_PARAM, null);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableDailyQuest.KEY_RELEVANT_DIALOG, string.Empty);
			strDic.Add(ZTableDailyQuest.KEY_RELEVANT_DIALOG, s);
            
            obj.GetFieldUnescape(ref strCol[6], ZTableDailyQuest.KEY_RELEVANT_DIALOG, string.Empty);
            // Holds a dialog name; the daily task logic pushes that dialog, or treats one
            // particular name as the friends view.
            obj.GetFieldUnescape(ref _RelevantDialog, ZTableDailyQuest.KEY_RELEVANT_DIALOG, string.Empty);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableDailyQuest.KEY_ORDER, string.Empty);
			strDic.Add(ZTableDailyQuest.KEY_ORDER, s);
            
            obj.GetFieldUnescape(ref strCol[7], ZTableDailyQuest.KEY_ORDER, string.Empty);
            obj.GetField(ref _Order, ZTableDailyQuest.KEY_ORDER, null);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableDailyQuest.KEY_REWARD_ACTIVITY, string.Empty);
			strDic.Add(ZTableDailyQuest.KEY_REWARD_ACTIVITY, s);
            
            obj.GetFieldUnescape(ref strCol[8], ZTableDailyQuest.KEY_REWARD_ACTIVITY, string.Empty);
            // The daily task logic subtracts this value from the current activity to report the
            // activity before a claim.
            obj.GetField(ref _RewardActivity, ZTableDailyQuest.KEY_REWARD_ACTIVITY, null);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableDailyQuest.KEY_REWARD_ITEM_1, string.Empty);
			strDic.Add(ZTableDailyQuest.KEY_REWARD_ITEM_1, s);
            
            obj.GetFieldUnescape(ref strCol[9], ZTableDailyQuest.KEY_REWARD_ITEM_1, string.Empty);
            // Each quest defines only one reward item and count, and the daily task logic grants
            // just this pair.
            obj.GetField(ref _RewardItem1, ZTableDailyQuest.KEY_REWARD_ITEM_1, null);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableDailyQuest.KEY_REWARD_ITEM_NUM_1, string.Empty);
			strDic.Add(ZTableDailyQuest.KEY_REWARD_ITEM_NUM_1, s);
            
            obj.GetFieldUnescape(ref strCol[10], ZTableDailyQuest.KEY_REWARD_ITEM_NUM_1, string.Empty);
            obj.GetField(ref _RewardItemNum1, ZTableDailyQuest.KEY_REWARD_ITEM_NUM_1, null);
        }
		
		/// <summary>
		/// TryGetValue sets result to null when the key is absent, so an unknown key yields null,
		/// not string.Empty.
		/// </summary>
		public string GetValue(string key)
		{
		   string result = string.Empty;
		   strDic.TryGetValue(key, out result);
		   return result;
		}
		
    }

    /// <summary>
    /// Base name of the data file, returned by GetInstanceFile.
    /// </summary>
    const string TAB_FILE_DATA = "daily_quest";
    // public getter
    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    /// <summary>
    /// Entries in file order; _entryByID indexes the same objects by Id.
    /// </summary>
    List<Entry> _entries = new List<Entry>();
    Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

    public List<Entry> entries { get { return _entries; } }

    /// <summary>
    /// Returns null when no row has the id.
    /// </summary>
    public Entry GetEntryByID(int id)
    {
        Entry obj = null;
        if (_entryByID.TryGetValue(id, out obj))
            return obj;
        return null;
    }
	// public load method
    public void LoadTable(string content)
    {
        // clear
        _entries.Clear();
        // Both collections are cleared first, so a reload replaces the table instead of appending
        // to it.
        _entryByID.Clear();

        JSONObject jsonObject = LoadFromStr(content);
		// A parse failure is logged in LoadFromStr and leaves the table empty. A parsed value that
		// is not an array throws.
		if (jsonObject != null)
        {
            if (jsonObject.type != JSONObject.Type.ARRAY)
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonObject.type);
            for (int i = 0; i < jsonObject.Count; ++i)
            {
                JSONObject col = jsonObject[i];
                ZTableDailyQuest.Entry loc_entry = new ZTableDailyQuest.Entry();
                loc_entry.Load(col);

                // Ids must be unique. Dictionary.Add throws on a repeated Id, and the earlier rows
                // stay stored.
                _entryByID.Add(loc_entry.Id, loc_entry);
                _entries.Add(loc_entry);
            }
        }

    }
    
    
    /// <summary>
    /// Any exception from parsing is logged and null is returned instead of the exception
    /// propagating.
    /// </summary>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            JSONObject contObj = JSONObject.Create(jsonStr);
            return contObj;
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
            return null;
        }
    }
}
