/*
 * Holds the weekly match-3 stage table parsed from a JSON array. LoadTable turns each array
 * element into an Entry and indexes it both in load order and by id. Each Entry reads every column
 * three ways: as unescaped text by column key, as unescaped text by column index, and as a typed
 * field behind a read-only property. The ten layout file names sit in a fixed array that is read
 * through GetM3FileByIndex.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ZTableM3StageWeekly : ZTableInterface
{
#region column_handling
	/// <summary>
	/// Column indices into strCol; MAX_RECORD follows ID_NEED_M3_MAIN_LEVEL and so equals 14, the
	/// column count.
	/// </summary>
	public enum _ID
	{
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_NAME = 1, 
		ID_M3_FILE_1 = 2,
		ID_M3_FILE_2 = 3,
		ID_M3_FILE_3 = 4,
		ID_M3_FILE_4 = 5,
		ID_M3_FILE_5 = 6,
		ID_M3_FILE_6 = 7,
		ID_M3_FILE_7 = 8,
		ID_M3_FILE_8 = 9,
		ID_M3_FILE_9 = 10,
		ID_M3_FILE_10 = 11,
		ID_REWARD_TICKET = 12,
		ID_NEED_M3_MAIN_LEVEL = 13,
		MAX_RECORD, 
	};
#endregion // column_handling

	public class Entry
	{
		private int	_Id;

		private string	_Name;

		//M3 파일 리스트
		public readonly int _M3FileCount = 10;
		/// <summary>
		/// Ten slots, filled from m3_file_1 to m3_file_10 in Load; _M3FileCount must stay equal to
		/// this length, because GetM3FileByIndex bounds its index by that count.
		/// </summary>
		private string[] _M3File = new string[10];

		private int	_RewardTicket;

		private int	_NeedM3MainLevel;


		/// <summary>
		/// Raw column text by _ID index; Load sizes it to MAX_RECORD and pre-fills it with empty
		/// strings.
		/// </summary>
		public string[]	strCol;
		/// <summary>
		/// Raw column text by column key, read through GetValue.
		/// </summary>
		private Dictionary<string, string>	strDic;

		public Entry()
		{
		}

		public int Id
		{
			get { return _Id; }
		}
		public string Name
		{
			get { return _Name; }
		}
        /// <summary>
        /// Indices outside 0 to 9, such as -1 or 10, give an empty string instead of throwing.
        /// </summary>
        public string GetM3FileByIndex(int idx)
        {
            if(idx >= 0 && idx < _M3FileCount)
            {
                return _M3File[idx];
            }
            return string.Empty;
        }

		public int RewardTicket
		{
			get { return _RewardTicket; }
		}
		public int NeedM3MainLevel
		{
			get { return _NeedM3MainLevel; }
		}


		public void Load(JSONObject	obj)
		{
			// Load rebuilds both raw stores, so calling it again replaces the earlier values
			// instead of failing on a repeated key.
			strCol = new string[(int)_ID.MAX_RECORD];
			for ( int i = 0; i < (int)_ID.MAX_RECORD; i++ )
				strCol[i] = string.Empty;
			strDic = new Dictionary<string, string>();

			string	strTemp = string.Empty;
			// Load ID
			strTemp = string.Empty;
			// Every column follows the same pattern: unescaped text into strDic, unescaped text
			// into its strCol slot, then the typed value into the backing field, with strTemp
			// reset before each column.
			obj.GetFieldUnescape(ref strTemp, KEY_ID, ""); 
			strDic.Add(KEY_ID, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID, "");
			obj.GetField(ref _Id, KEY_ID, null);

			// Load NAME
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_NAME, ""); 
			strDic.Add(KEY_NAME, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME], KEY_NAME, "");
			obj.GetFieldUnescape(ref _Name, KEY_NAME, "");

			// Load M3_FILE1
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_M3_FILE_1, ""); 
			strDic.Add(KEY_M3_FILE_1, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_FILE_1], KEY_M3_FILE_1, "");
			obj.GetField(ref _M3File[0], KEY_M3_FILE_1, null);
			// Load M3_FILE2
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_M3_FILE_2, ""); 
			strDic.Add(KEY_M3_FILE_2, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_FILE_2], KEY_M3_FILE_2, "");
			obj.GetField(ref _M3File[1], KEY_M3_FILE_2, null);
			// Load M3_FILE3
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_M3_FILE_3, ""); 
			strDic.Add(KEY_M3_FILE_3, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_FILE_3], KEY_M3_FILE_3, "");
			obj.GetField(ref _M3File[2], KEY_M3_FILE_3, null);
			// Load M3_FILE4
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_M3_FILE_4, ""); 
			strDic.Add(KEY_M3_FILE_4, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_FILE_4], KEY_M3_FILE_4, "");
			obj.GetField(ref _M3File[3], KEY_M3_FILE_4, null);
			// Load M3_FILE5
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_M3_FILE_5, ""); 
			strDic.Add(KEY_M3_FILE_5, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_FILE_5], KEY_M3_FILE_5, "");
			obj.GetField(ref _M3File[4], KEY_M3_FILE_5, null);
			// Load M3_FILE6
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_M3_FILE_6, ""); 
			strDic.Add(KEY_M3_FILE_6, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_FILE_6], KEY_M3_FILE_6, "");
			obj.GetField(ref _M3File[5], KEY_M3_FILE_6, null);
			// Load M3_FILE7
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_M3_FILE_7, ""); 
			strDic.Add(KEY_M3_FILE_7, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_FILE_7], KEY_M3_FILE_7, "");
			obj.GetField(ref _M3File[6], KEY_M3_FILE_7, null);
			// Load M3_FILE8
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_M3_FILE_8, ""); 
			strDic.Add(KEY_M3_FILE_8, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_FILE_8], KEY_M3_FILE_8, "");
			obj.GetField(ref _M3File[7], KEY_M3_FILE_8, null);
			// Load M3_FILE9
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_M3_FILE_9, ""); 
			strDic.Add(KEY_M3_FILE_9, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_FILE_9], KEY_M3_FILE_9, "");
			obj.GetField(ref _M3File[8], KEY_M3_FILE_9, null);
			// Load M3_FILE10
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_M3_FILE_10, ""); 
			strDic.Add(KEY_M3_FILE_10, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_FILE_10], KEY_M3_FILE_10, "");
			obj.GetField(ref _M3File[9], KEY_M3_FILE_10, null);

			// Load REWARD_TICKET
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_REWARD_TICKET, ""); 
			strDic.Add(KEY_REWARD_TICKET, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REWARD_TICKET], KEY_REWARD_TICKET, "");
			obj.GetField(ref _RewardTicket, KEY_REWARD_TICKET, null);

			// Load NEED_M3_MAIN_LEVEL
			strTemp = string.Empty;
			obj.GetFieldUnescape(ref strTemp, KEY_NEED_M3_MAIN_LEVEL, ""); 
			strDic.Add(KEY_NEED_M3_MAIN_LEVEL, strTemp);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NEED_M3_MAIN_LEVEL], KEY_NEED_M3_MAIN_LEVEL, "");
			obj.GetField(ref _NeedM3MainLevel, KEY_NEED_M3_MAIN_LEVEL, null);
		}
		
		public string GetValue(string key)
		{
			// TryGetValue sets its out value to null for an unknown key, so an unknown key returns
			// null rather than this empty string.
			string strRetVal = string.Empty;
			strDic.TryGetValue(key, out strRetVal);
			return strRetVal;
		}
	}

	/// <summary>
	/// Column keys as they appear in each JSON object; they are all distinct, so each Add in Load
	/// succeeds once per Entry.
	/// </summary>
	public static readonly	string	KEY_ID = "id";
	public static readonly	string	KEY_NAME = "name";
	public static readonly	string	KEY_M3_FILE_1 = "m3_file_1";
	public static readonly	string	KEY_M3_FILE_2 = "m3_file_2";
	public static readonly	string	KEY_M3_FILE_3 = "m3_file_3";
	public static readonly	string	KEY_M3_FILE_4 = "m3_file_4";
	public static readonly	string	KEY_M3_FILE_5 = "m3_file_5";
	public static readonly	string	KEY_M3_FILE_6 = "m3_file_6";
	public static readonly	string	KEY_M3_FILE_7 = "m3_file_7";
	public static readonly	string	KEY_M3_FILE_8 = "m3_file_8";
	public static readonly	string	KEY_M3_FILE_9 = "m3_file_9";
	public static readonly	string	KEY_M3_FILE_10 = "m3_file_10";
	public static readonly	string	KEY_REWARD_TICKET = "reward_ticket";
	public static readonly	string	KEY_NEED_M3_MAIN_LEVEL = "need_m3_main_level";

	/// <summary>
	/// Table file name returned by GetInstanceFile.
	/// </summary>
	private const string TAB_FILE_DATA = @"m3_stage_weekly";


	private System.Collections.Generic.List<Entry> _entries = new System.Collections.Generic.List<Entry>();
	public System.Collections.Generic.List<Entry> entries { get { return _entries; } }
	
	Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();
	/// <summary>
	/// Returns null for an id that was never loaded.
	/// </summary>
	public Entry GetEntryByID(int id)
	{
		Entry entry = null;
		if (_entryByID.TryGetValue(id, out entry)) {
			return entry;
		}

		return null;
	}


	
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	public void LoadTable(string content)
	{
		// Both collections are cleared first, so a reload replaces the table. Bad JSON leaves the
		// table empty because LoadFromStr returns null, and a non-array top level throws.
		_entries.Clear();
		_entryByID.Clear();
		
		JSONObject jsonObj = LoadFromStr(content);
		if (jsonObj != null)
		{
			if (jsonObj.type != JSONObject.Type.ARRAY)
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonObj.type);
			
			for ( int i = 0; i < jsonObj.Count; i++ )
			{
				Entry entry = new Entry();
				entry.Load(jsonObj[i]);
				
				// Dictionary.Add throws on a repeated id; because it runs before the list add, the
				// duplicate stays out of both collections, while entries already loaded remain.
				_entryByID.Add(entry.Id, entry);
				_entries.Add(entry);
			}
		}
	}

	/// <summary>
	/// Parse errors are logged and returned as null rather than propagated.
	/// </summary>
	public JSONObject LoadFromStr(String jsonStr) {
		try {
			JSONObject data = JSONObject.Create(jsonStr);
			return data;
		} catch (Exception e) {
			UnityEngine.Debug.LogError(e.Message);
			return null;
		}
	}
}
