/*
 * Loads the ads_video table from a JSON array into Entry rows, held both in load order and by id
 * string. LoadTable clears both collections, parses the text through LoadFromStr, and has each
 * Entry read its nine columns from one JSON object. Every column is kept three ways: as raw text
 * in a key-to-string map for GetValue, as raw text in strCol by column position, and as a typed
 * field behind a property or index getter. Lookups by id go through GetEntryByID once LoadTable
 * has run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class ZTableAdsVideo : ZTableInterface
{
	
	/// <summary>
	/// Column names in the JSON rows. Load reads each one and also uses them as the strDic keys.
	/// </summary>
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_NAME = "name";
	public static readonly string KEY_UNLOCK_LEVEL = "unlock_level";
	public static readonly string KEY_MAX_TIMES = "max_times";
	public static readonly string KEY_UI_ICON_1 = "ui_icon_1";
	public static readonly string KEY_UI_ICON_2 = "ui_icon_2";
	public static readonly string KEY_REWARD_PARAM_1 = "reward_param_1";
	public static readonly string KEY_REWARD_PARAM_2 = "reward_param_2";
	public static readonly string KEY_PAY_PLAYER_OPEN = "pay_player_open";
	
	
	/// <summary>
	/// Ordinals from ID_ID 0 to ID_PAY_PLAYER_OPEN 8 match the strCol positions that Load fills,
	/// and MAX_RECORD equals 9, the strCol length.
	/// </summary>
	public enum _ID
	{
		INVLAID_INDEX = -1, ID_ID = 0, ID_NAME, ID_UNLOCK_LEVEL, ID_MAX_TIMES, ID_UI_ICON_1, ID_UI_ICON_2, ID_REWARD_PARAM_1, ID_REWARD_PARAM_2, ID_PAY_PLAYER_OPEN, MAX_RECORD
	}
	
	private const string TAB_FILE_DATA = "ads_video";
	
	/// <summary>
	/// Rows in array order. The same Entry objects are also indexed in _entryByID.
	/// </summary>
	private List<Entry> _entries = new List<Entry>();
	public List<Entry> entries
	{
		get
		{
			return _entries;
		}
	}
	
	private Dictionary<string, Entry> _entryByID = new Dictionary<string, Entry>();
	
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	
	
	/// <summary>
	/// Returns null for an id not present in the last load.
	/// </summary>
	public Entry GetEntryByID(string id)
	{
		Entry entry = null;
		
		if(_entryByID.TryGetValue(id, out entry))
		{
			return entry;
		}
		
		return null;
	}
	
    public class Entry
    {
        private string _Id;
        public string Id
        {
            get
            {
                return _Id;
            }
        }
        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
        }
        private int _UnlockLevel;
        public int UnlockLevel
        {
            get
            {
                return _UnlockLevel;
            }
        }
        private int _MaxTimes;
        public int MaxTimes
        {
            get
            {
                return _MaxTimes;
            }
        }
        /// <summary>
        /// These counts match the array length of 2 that the index getters check against.
        /// </summary>
        public readonly int _UiIconCount = 2;
		private string[] _UiIcon = new string[2];
		/// <summary>
		/// Index 0 holds ui_icon_1 and index 1 holds ui_icon_2. Any other index returns
		/// string.Empty.
		/// </summary>
		public string GetUiIconByIndex(int idx)
		{
			if(idx >= 0 && idx < 2)
			{
				return _UiIcon[idx];
			}
			return string.Empty;
		}
        public readonly int _RewardParamCount = 2;
		private int[] _RewardParam = new int[2];
		/// <summary>
		/// Index 0 and 1 map to reward_param_1 and reward_param_2. Any other index, for example 2,
		/// returns -1.
		/// </summary>
		public int GetRewardParamByIndex(int idx)
		{
			if(idx >= 0 && idx < 2)
			{
				return _RewardParam[idx];
			}
			return -1;
		}
        private int _PayPlayerOpen;
        public int PayPlayerOpen
        {
            get
            {
                return _PayPlayerOpen;
            }
        }
		/// <summary>
		/// Raw text of every column in _ID order, refilled on each Load.
		/// </summary>
		public string[] strCol;
		private Dictionary<string, string> strDic;
		/// <summary>
		/// Each column is read three times in the same order: into key, which is then added to
		/// strDic, into its strCol slot, and into the typed field. Each call makes a new strDic, so
		/// loading the same Entry again does not repeat keys in Add.
		/// </summary>
		public void Load(JSONObject obj)
		{
			strCol = new string[9];
			for(int i = 0; i < 9; i++)
			{
				 strCol[i] = string.Empty;
			}
			
			strDic = new Dictionary<string, string>();
			string key = string.Empty;			/* cache value using string */
			key = string.Empty;
			obj.GetFieldUnescape(ref key, ZTableAdsVideo.KEY_ID, string.Empty);
			strDic.Add(ZTableAdsVideo.KEY_ID, key);
			obj.GetFieldUnescape(ref strCol[0], ZTableAdsVideo.KEY_ID, string.Empty);
			
			/* cache the field of Id*/
			obj.GetFieldUnescape(ref _Id, ZTableAdsVideo.KEY_ID, string.Empty);
			key = string.Empty;
			obj.GetFieldUnescape(ref key, ZTableAdsVideo.KEY_NAME, string.Empty);
			strDic.Add(ZTableAdsVideo.KEY_NAME, key);
			obj.GetFieldUnescape(ref strCol[1], ZTableAdsVideo.KEY_NAME, string.Empty);
			
			/* cache the field of Name*/
			obj.GetFieldUnescape(ref _Name, ZTableAdsVideo.KEY_NAME, string.Empty);
			key = string.Empty;
			obj.GetFieldUnescape(ref key, ZTableAdsVideo.KEY_UNLOCK_LEVEL, string.Empty);
			strDic.Add(ZTableAdsVideo.KEY_UNLOCK_LEVEL, key);
			obj.GetFieldUnescape(ref strCol[2], ZTableAdsVideo.KEY_UNLOCK_LEVEL, string.Empty);
			
			/* cache the field of UnlockLevel*/
			obj.GetField(ref _UnlockLevel, ZTableAdsVideo.KEY_UNLOCK_LEVEL, null);
			key = string.Empty;
			obj.GetFieldUnescape(ref key, ZTableAdsVideo.KEY_MAX_TIMES, string.Empty);
			strDic.Add(ZTableAdsVideo.KEY_MAX_TIMES, key);
			obj.GetFieldUnescape(ref strCol[3], ZTableAdsVideo.KEY_MAX_TIMES, string.Empty);
			
			/* cache the field of MaxTimes*/
			obj.GetField(ref _MaxTimes, ZTableAdsVideo.KEY_MAX_TIMES, null);
			key = string.Empty;
			obj.GetFieldUnescape(ref key, ZTableAdsVideo.KEY_UI_ICON_1, string.Empty);
			strDic.Add(ZTableAdsVideo.KEY_UI_ICON_1, key);
			obj.GetFieldUnescape(ref strCol[4], ZTableAdsVideo.KEY_UI_ICON_1, string.Empty);
			
			/* cache array 1 of UiIcon */
			obj.GetField(ref _UiIcon[0], ZTableAdsVideo.KEY_UI_ICON_1, null);
			key = string.Empty;
			obj.GetFieldUnescape(ref key, ZTableAdsVideo.KEY_UI_ICON_2, string.Empty);
			strDic.Add(ZTableAdsVideo.KEY_UI_ICON_2, key);
			obj.GetFieldUnescape(ref strCol[5], ZTableAdsVideo.KEY_UI_ICON_2, string.Empty);
			
			/* cache array 2 of UiIcon */
			obj.GetField(ref _UiIcon[1], ZTableAdsVideo.KEY_UI_ICON_2, null);
			key = string.Empty;
			obj.GetFieldUnescape(ref key, ZTableAdsVideo.KEY_REWARD_PARAM_1, string.Empty);
			strDic.Add(ZTableAdsVideo.KEY_REWARD_PARAM_1, key);
			obj.GetFieldUnescape(ref strCol[6], ZTableAdsVideo.KEY_REWARD_PARAM_1, string.Empty);
			
			/* cache array 1 of RewardParam */
			obj.GetField(ref _RewardParam[0], ZTableAdsVideo.KEY_REWARD_PARAM_1, null);
			key = string.Empty;
			obj.GetFieldUnescape(ref key, ZTableAdsVideo.KEY_REWARD_PARAM_2, string.Empty);
			strDic.Add(ZTableAdsVideo.KEY_REWARD_PARAM_2, key);
			obj.GetFieldUnescape(ref strCol[7], ZTableAdsVideo.KEY_REWARD_PARAM_2, string.Empty);
			
			/* cache array 2 of RewardParam */
			obj.GetField(ref _RewardParam[1], ZTableAdsVideo.KEY_REWARD_PARAM_2, null);
			key = string.Empty;
			obj.GetFieldUnescape(ref key, ZTableAdsVideo.KEY_PAY_PLAYER_OPEN, string.Empty);
			strDic.Add(ZTableAdsVideo.KEY_PAY_PLAYER_OPEN, key);
			obj.GetFieldUnescape(ref strCol[8], ZTableAdsVideo.KEY_PAY_PLAYER_OPEN, string.Empty);
			
			/* cache the field of PayPlayerOpen*/
			obj.GetField(ref _PayPlayerOpen, ZTableAdsVideo.KEY_PAY_PLAYER_OPEN, null);
		}
		/// <summary>
		/// A key outside the nine column names comes back as null, not string.Empty, because
		/// TryGetValue overwrites tmp with the default on a miss. Load must have run, since strDic
		/// is created there.
		/// </summary>
		public string GetValue(string key)
		{
			string tmp = string.Empty;
			strDic.TryGetValue(key, out tmp);
			return tmp;
		}
	}
	
    /// <summary>
    /// Clears before parsing, so a failed parse leaves the table empty instead of holding old rows.
    /// A top level that is not an array throws ZTableException. A repeated id makes Dictionary.Add
    /// throw after the earlier rows are already stored.
    /// </summary>
    public void LoadTable(string content)
    {
		_entries.Clear();
		_entryByID.Clear();
        JSONObject jsonTable = LoadFromStr(content);
        if (jsonTable != null)
        {
            if (jsonTable.type != JSONObject.Type.ARRAY)
            {
                 throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}",jsonTable.type);
            }
            for (int i = 0; i < jsonTable.Count; i++)
            {
                Entry entry = new Entry();
                entry.Load(jsonTable[i]);
                _entryByID.Add(entry.Id, entry);
                _entries.Add(entry);
            }
        }
    }
    /// <summary>
    /// If JSONObject.Create throws, the message is logged and null is returned instead of passing
    /// the exception on.
    /// </summary>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            JSONObject jsonObj = JSONObject.Create(jsonStr, -2, false, false);
            return jsonObj;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
        return null;
    }
	
} // class ZTableAdsVideo
