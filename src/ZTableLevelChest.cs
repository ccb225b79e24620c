/*
 * Loads the level chest table from a JSON array and serves its rows by id. LoadTable parses the
 * text, builds one Entry per array element and indexes it both in file order and by Id. Each Entry
 * keeps every column in three forms: a typed property, a raw string in strCol indexed by the _ID
 * enum, and a raw string in strDic keyed by the KEY_ names, which GetValue reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ZTableLevelChest : ZTableInterface {

	/// <summary>
	/// Name returned by GetInstanceFile, identifying the data this table is loaded from.
	/// </summary>
	private const string TAB_FILE_DATA = "level_chest";
			
	private List<Entry> _entries = new List<Entry>();
	private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();
	/// <summary>
	/// Column positions in Entry.strCol. MAX_RECORD follows the last column, so it equals the
	/// column count, 14, and sizes that array.
	/// </summary>
	public enum _ID {
		INVLAID_INDEX = -1
        ,ID_ID = 0
        ,ID_NAME = 1
        ,ID_NEXT_CHEST_ID = 2
        ,ID_NEED_LEVEL = 3
        ,ID_ITEM_ID_1 = 4
        ,ID_ITEM_NUM_1 = 5
        ,ID_ITEM_WEIGHT_1 = 6
        ,ID_ITEM_ID_2 = 7
        ,ID_ITEM_NUM_2 = 8
        ,ID_ITEM_WEIGHT_2 = 9
        ,ID_ITEM_ID_3 = 10
        ,ID_ITEM_NUM_3 = 11
        ,ID_ITEM_WEIGHT_3 = 12
        ,ID_GET_ALL_NEED_GEM = 13
        
	    , MAX_RECORD
	}
	
	/// <summary>
	/// JSON field names read by Entry.Load and also used as strDic keys.
	/// </summary>
	public static readonly string KEY_ID = "id";
    public static readonly string KEY_NAME = "name";
    public static readonly string KEY_NEXT_CHEST_ID = "next_chest_id";
    public static readonly string KEY_NEED_LEVEL = "need_level";
    public static readonly string KEY_ITEM_ID_1 = "item_id_1";
    public static readonly string KEY_ITEM_NUM_1 = "item_num_1";
    public static readonly string KEY_ITEM_WEIGHT_1 = "item_weight_1";
    public static readonly string KEY_ITEM_ID_2 = "item_id_2";
    public static readonly string KEY_ITEM_NUM_2 = "item_num_2";
    public static readonly string KEY_ITEM_WEIGHT_2 = "item_weight_2";
    public static readonly string KEY_ITEM_ID_3 = "item_id_3";
    public static readonly string KEY_ITEM_NUM_3 = "item_num_3";
    public static readonly string KEY_ITEM_WEIGHT_3 = "item_weight_3";
    public static readonly string KEY_GET_ALL_NEED_GEM = "get_all_need_gem";
    
	public string GetInstanceFile() {
		return TAB_FILE_DATA; 
	}
		
	public List<Entry> entries { get { return _entries; } }
	/// <summary>
	/// Returns null for an id that is not loaded.
	/// </summary>
	public Entry GetEntryByID(int id) {
		Entry ret = null;
		if (_entryByID.TryGetValue(id, out ret)) {
			return ret;
		}
		return null;
	}

	/// <summary>
	/// Clearing first makes a reload replace the rows instead of appending to them. A string that
	/// fails to parse leaves the table empty, because LoadFromStr logs the error and returns null.
	/// Valid JSON that is not an array throws ZTableException.
	/// </summary>
	public void LoadTable(string content) {
		_entries.Clear();
		_entryByID.Clear();
		
		JSONObject jsonObj = LoadFromStr(content);
		if (jsonObj != null) {
			if (jsonObj.type != JSONObject.Type.ARRAY) {
            	throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", new object[]{ jsonObj.type });
			}
	
			for (int i = 0; i < jsonObj.Count; ++i) {
				Entry entry = new Entry();
				entry.Load(jsonObj[i]);
				// Dictionary.Add throws on a repeated Id. That ends the load, keeps the rows read
				// before it, and leaves the duplicate in neither collection.
				_entryByID.Add(entry.Id, entry);
				_entries.Add(entry);
			}
		}
	}
	
	/// <summary>
	/// Any exception from parsing is caught, its message is logged with Debug.LogError, and null is
	/// returned, so callers must check for null.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr) {
		try {
			JSONObject jsonObj = JSONObject.Create(jsonStr, -2, false, false);
			return jsonObj;
		}
		catch (Exception e) {
			Debug.LogError(e.Message);
			return null;
		}
	}
	
	/// <summary>
	/// One table row; its values are set only by Load and exposed read-only.
	/// </summary>
	public class Entry
    {
		private int _Id;
		public int Id {
			get { return _Id; }
		}
		private string _Name;
		public string Name {
			get { return _Name; }
		}
		private int _NextChestId;
		public int NextChestId {
			get { return _NextChestId; }
		}
		private int _NeedLevel;
		public int NeedLevel {
			get { return _NeedLevel; }
		}
		
		/// <summary>
		/// Each of the three item arrays has three slots, one for each of columns 1 to 3. The
		/// getters return -1 for an index outside 0 to 2; for example, index 3 gives -1.
		/// </summary>
		public readonly int _ItemIdCount = 3;
		private int[] _ItemId = new int[3];
		public int GetItemIdByIndex(int idx) {
			if (idx >= 0 && idx < 3) {
				return _ItemId[idx];
			}
			return -1;
		}
		
		public readonly int _ItemNumCount = 3;
		private int[] _ItemNum = new int[3];
		public int GetItemNumByIndex(int idx) {
			if (idx >= 0 && idx < 3) {
				return _ItemNum[idx];
			}
			return -1;
		}
		
		public readonly int _ItemWeightCount = 3;
		private int[] _ItemWeight = new int[3];
		public int GetItemWeightByIndex(int idx) {
			if (idx >= 0 && idx < 3) {
				return _ItemWeight[idx];
			}
			return -1;
		}
		
		private int _GetAllNeedGem;
		public int GetAllNeedGem {
			get { return _GetAllNeedGem; }
		}
		
        /// <summary>
        /// Raw string of each column, indexed by its _ID value.
        /// </summary>
        public string[] strCol;
        
        /// <summary>
        /// Raw string of each column, keyed by the KEY_ names. Load creates it, so GetValue needs
        /// Load to have run.
        /// </summary>
        private Dictionary<string, string> strDic;

        public void Load(JSONObject obj) {

        	// Every slot starts as an empty string, so each has a value before any field is read.
        	strCol = new string[(int)_ID.MAX_RECORD];
			for (int i = 0; i < (int) _ID.MAX_RECORD; ++i) {
				strCol[i] = string.Empty;
			}
			// A fresh dictionary per Load keeps the Add calls below from hitting a duplicate key
			// if Load runs again.
			strDic = new Dictionary<string, string>();
			
        	 string strValue = string.Empty;
           	strValue = string.Empty;
			// Every column repeats the same steps: read the raw text into strDic, read it again
			// into its strCol slot, then read the typed value into its field.
			obj.GetFieldUnescape(ref strValue, KEY_ID, string.Empty);
			strDic.Add(KEY_ID, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID, string.Empty);
            obj.GetField(ref _Id, KEY_ID);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_NAME, string.Empty);
			strDic.Add(KEY_NAME, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME], KEY_NAME, string.Empty);
            obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_NEXT_CHEST_ID, string.Empty);
			strDic.Add(KEY_NEXT_CHEST_ID, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NEXT_CHEST_ID], KEY_NEXT_CHEST_ID, string.Empty);
            obj.GetField(ref _NextChestId, KEY_NEXT_CHEST_ID);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_NEED_LEVEL, string.Empty);
			strDic.Add(KEY_NEED_LEVEL, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NEED_LEVEL], KEY_NEED_LEVEL, string.Empty);
            obj.GetField(ref _NeedLevel, KEY_NEED_LEVEL);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ITEM_ID_1, string.Empty);
			strDic.Add(KEY_ITEM_ID_1, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ITEM_ID_1], KEY_ITEM_ID_1, string.Empty);
            // Item columns 1 to 3 go to array slots 0 to 2.
            obj.GetField(ref _ItemId[0], KEY_ITEM_ID_1);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ITEM_NUM_1, string.Empty);
			strDic.Add(KEY_ITEM_NUM_1, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ITEM_NUM_1], KEY_ITEM_NUM_1, string.Empty);
            obj.GetField(ref _ItemNum[0], KEY_ITEM_NUM_1);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ITEM_WEIGHT_1, string.Empty);
			strDic.Add(KEY_ITEM_WEIGHT_1, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ITEM_WEIGHT_1], KEY_ITEM_WEIGHT_1, string.Empty);
            obj.GetField(ref _ItemWeight[0], KEY_ITEM_WEIGHT_1);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ITEM_ID_2, string.Empty);
			strDic.Add(KEY_ITEM_ID_2, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ITEM_ID_2], KEY_ITEM_ID_2, string.Empty);
            obj.GetField(ref _ItemId[1], KEY_ITEM_ID_2);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ITEM_NUM_2, string.Empty);
			strDic.Add(KEY_ITEM_NUM_2, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ITEM_NUM_2], KEY_ITEM_NUM_2, string.Empty);
            obj.GetField(ref _ItemNum[1], KEY_ITEM_NUM_2);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ITEM_WEIGHT_2, string.Empty);
			strDic.Add(KEY_ITEM_WEIGHT_2, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ITEM_WEIGHT_2], KEY_ITEM_WEIGHT_2, string.Empty);
            obj.GetField(ref _ItemWeight[1], KEY_ITEM_WEIGHT_2);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ITEM_ID_3, string.Empty);
			strDic.Add(KEY_ITEM_ID_3, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ITEM_ID_3], KEY_ITEM_ID_3, string.Empty);
            obj.GetField(ref _ItemId[2], KEY_ITEM_ID_3);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ITEM_NUM_3, string.Empty);
			strDic.Add(KEY_ITEM_NUM_3, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ITEM_NUM_3], KEY_ITEM_NUM_3, string.Empty);
            obj.GetField(ref _ItemNum[2], KEY_ITEM_NUM_3);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ITEM_WEIGHT_3, string.Empty);
			strDic.Add(KEY_ITEM_WEIGHT_3, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ITEM_WEIGHT_3], KEY_ITEM_WEIGHT_3, string.Empty);
            obj.GetField(ref _ItemWeight[2], KEY_ITEM_WEIGHT_3);
           	strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_GET_ALL_NEED_GEM, string.Empty);
			strDic.Add(KEY_GET_ALL_NEED_GEM, strValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_GET_ALL_NEED_GEM], KEY_GET_ALL_NEED_GEM, string.Empty);
            obj.GetField(ref _GetAllNeedGem, KEY_GET_ALL_NEED_GEM);
        }

        /// <summary>
        /// TryGetValue sets its out value to null on a miss, so an unknown key returns null rather
        /// than an empty string.
        /// </summary>
        public string GetValue(string key) {
        	string val = string.Empty;
        	strDic.TryGetValue(key, out val);
			return val;
        }
    }
}
