/*
 * Loads the quest activity reward table from a JSON array of objects into Entry records, kept both
 * in file order and by id. Each Entry reads its 13 columns three ways: as unescaped text in strCol
 * by column position, as text in a key dictionary for GetValue, and as typed fields behind
 * read-only properties. The _ID enum numbers the columns in the same order as strCol, with
 * MAX_RECORD equal to the column count. LoadTable rebuilds both collections on every call.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ZTableQuestActivityReward : ZTableInterface
{
	/// <summary>
	/// JSON field names. Load reads each column with these keys, and GetValue expects them as its
	/// argument.
	/// </summary>
	public static readonly String KEY_ID = "id";
	public static readonly String KEY_NAME = "name";
	public static readonly String KEY_TYPE = "type";
	public static readonly String KEY_REQUEST_ACTIVITY_NUM = "request_activity_num";
	public static readonly String KEY_REWARD_CHEST_CLAIMED_RES = "reward_chest_claimed_res";
	public static readonly String KEY_REWARD_CHEST_OPEN_RES = "reward_chest_open_res";
	public static readonly String KEY_REWARD_CHEST_CLOSE_RES = "reward_chest_close_res";
	public static readonly String KEY_REWARD_ITEM_1 = "reward_item_1";
	public static readonly String KEY_REWARD_ITEM_NUM_1 = "reward_item_num_1";
	public static readonly String KEY_REWARD_ITEM_2 = "reward_item_2";
	public static readonly String KEY_REWARD_ITEM_NUM_2 = "reward_item_num_2";
	public static readonly String KEY_REWARD_ITEM_3 = "reward_item_3";
	public static readonly String KEY_REWARD_ITEM_NUM_3 = "reward_item_num_3";
	
	/// <summary>
	/// Returned by GetInstanceFile as the table's file name.
	/// </summary>
	private const string TAB_FILE_DATA = "quest_activity_reward";
	
	public class Entry
	{
		/// <summary>
		/// Holds each column's text in _ID order. Load creates it anew and sets every slot to an
		/// empty string before reading.
		/// </summary>
		public string[] strCol;
		/// <summary>
		/// Maps a KEY_ constant to that column's text, for GetValue.
		/// </summary>
		private Dictionary<string, string> strDic;

		private int _Id;
		private string _Name;
		private string _Type;
		private int _RequestActivityNum;
		private string _RewardChestClaimedRes;
		private string _RewardChestOpenRes;
		private string _RewardChestCloseRes;
		/// <summary>
		/// Fixed at 3, matching the array sizes and the bounds checked by the index getters.
		/// </summary>
		public readonly int _RewardItemCount = 3; 
		private int[] _RewardItem = new int[3];
		public readonly int _RewardItemNumCount = 3; 
		private int[] _RewardItemNum = new int[3];
		
		public int Id { get {return _Id;} }
		public string Name { get {return _Name;} }
		public string Type { get {return _Type;} }
		public int RequestActivityNum { get {return _RequestActivityNum;} }
		public string RewardChestClaimedRes { get {return _RewardChestClaimedRes;} }
		public string RewardChestOpenRes { get {return _RewardChestOpenRes;} }
		public string RewardChestCloseRes { get {return _RewardChestCloseRes;} }

		/// <summary>
		/// An index outside 0 to 2 returns -1 instead of throwing.
		/// </summary>
		public int GetRewardItemByIndex( int idx ) { if ( idx < 0 || idx >= 3 ) return -1; return _RewardItem[idx]; }
		public int GetRewardItemNumByIndex( int idx ) { if ( idx < 0 || idx >= 3 ) return -1; return _RewardItemNum[idx]; }

		/// <summary>
		/// Each column is read three times from the same key: into a buffer for strDic, into its
		/// strCol slot, and into the typed field. Numeric columns use GetField and text columns use
		/// GetFieldUnescape.
		/// </summary>
		public void Load( JSONObject obj)
		{
			strCol = new string[13];
			for ( int _i = 0; _i < 13; ++_i )
			{
				strCol[_i] = string.Empty;
			}
			// Recreated on each Load, so the Add calls below cannot collide with keys from an
			// earlier load of the same Entry.
			strDic = new Dictionary<string, string>();
			string _buf = string.Empty;
			


			// The buffer is reset before each read. If a field is absent and the read leaves the
			// buffer unchanged, the previous column's text is then not stored under this key.
			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_ID, string.Empty);
			strDic.Add(KEY_ID, _buf);
			obj.GetFieldUnescape(ref strCol[0], KEY_ID, string.Empty);
			// Id becomes the dictionary key in LoadTable, so it must be unique across rows.
			obj.GetField(ref _Id, KEY_ID, null);

			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_NAME, string.Empty);
			strDic.Add(KEY_NAME, _buf);
			obj.GetFieldUnescape(ref strCol[1], KEY_NAME, string.Empty);
			obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);

			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_TYPE, string.Empty);
			strDic.Add(KEY_TYPE, _buf);
			obj.GetFieldUnescape(ref strCol[2], KEY_TYPE, string.Empty);
			obj.GetFieldUnescape(ref _Type, KEY_TYPE, string.Empty);

			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_REQUEST_ACTIVITY_NUM, string.Empty);
			strDic.Add(KEY_REQUEST_ACTIVITY_NUM, _buf);
			obj.GetFieldUnescape(ref strCol[3], KEY_REQUEST_ACTIVITY_NUM, string.Empty);
			// This is the activity total a chest needs. ZDailyTaskData compares it with the daily
			// or weekly activity.
			obj.GetField(ref _RequestActivityNum, KEY_REQUEST_ACTIVITY_NUM, null);

			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_REWARD_CHEST_CLAIMED_RES, string.Empty);
			strDic.Add(KEY_REWARD_CHEST_CLAIMED_RES, _buf);
			obj.GetFieldUnescape(ref strCol[4], KEY_REWARD_CHEST_CLAIMED_RES, string.Empty);
			obj.GetFieldUnescape(ref _RewardChestClaimedRes, KEY_REWARD_CHEST_CLAIMED_RES, string.Empty);

			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_REWARD_CHEST_OPEN_RES, string.Empty);
			strDic.Add(KEY_REWARD_CHEST_OPEN_RES, _buf);
			obj.GetFieldUnescape(ref strCol[5], KEY_REWARD_CHEST_OPEN_RES, string.Empty);
			obj.GetFieldUnescape(ref _RewardChestOpenRes, KEY_REWARD_CHEST_OPEN_RES, string.Empty);

			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_REWARD_CHEST_CLOSE_RES, string.Empty);
			strDic.Add(KEY_REWARD_CHEST_CLOSE_RES, _buf);
			obj.GetFieldUnescape(ref strCol[6], KEY_REWARD_CHEST_CLOSE_RES, string.Empty);
			obj.GetFieldUnescape(ref _RewardChestCloseRes, KEY_REWARD_CHEST_CLOSE_RES, string.Empty);

			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_REWARD_ITEM_1, string.Empty);
			strDic.Add(KEY_REWARD_ITEM_1, _buf);
			obj.GetFieldUnescape(ref strCol[7], KEY_REWARD_ITEM_1, string.Empty);
			// Item and count columns alternate, so item n goes to _RewardItem[n-1] and its count
			// to _RewardItemNum[n-1]. strCol slots 7 to 12 follow the same alternation.
			obj.GetField(ref _RewardItem[0], KEY_REWARD_ITEM_1, null);

			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_REWARD_ITEM_NUM_1, string.Empty);
			strDic.Add(KEY_REWARD_ITEM_NUM_1, _buf);
			obj.GetFieldUnescape(ref strCol[8], KEY_REWARD_ITEM_NUM_1, string.Empty);
			obj.GetField(ref _RewardItemNum[0], KEY_REWARD_ITEM_NUM_1, null);

			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_REWARD_ITEM_2, string.Empty);
			strDic.Add(KEY_REWARD_ITEM_2, _buf);
			obj.GetFieldUnescape(ref strCol[9], KEY_REWARD_ITEM_2, string.Empty);
			obj.GetField(ref _RewardItem[1], KEY_REWARD_ITEM_2, null);

			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_REWARD_ITEM_NUM_2, string.Empty);
			strDic.Add(KEY_REWARD_ITEM_NUM_2, _buf);
			obj.GetFieldUnescape(ref strCol[10], KEY_REWARD_ITEM_NUM_2, string.Empty);
			obj.GetField(ref _RewardItemNum[1], KEY_REWARD_ITEM_NUM_2, null);

			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_REWARD_ITEM_3, string.Empty);
			strDic.Add(KEY_REWARD_ITEM_3, _buf);
			obj.GetFieldUnescape(ref strCol[11], KEY_REWARD_ITEM_3, string.Empty);
			obj.GetField(ref _RewardItem[2], KEY_REWARD_ITEM_3, null);

			_buf = string.Empty;
			obj.GetFieldUnescape(ref _buf, KEY_REWARD_ITEM_NUM_3, string.Empty);
			strDic.Add(KEY_REWARD_ITEM_NUM_3, _buf);
			obj.GetFieldUnescape(ref strCol[12], KEY_REWARD_ITEM_NUM_3, string.Empty);
			obj.GetField(ref _RewardItemNum[2], KEY_REWARD_ITEM_NUM_3, null);

		}
		
		/// <summary>
		/// Returns the text stored under a KEY_ constant. For an unknown key TryGetValue sets ret
		/// to null, so the caller gets null, not an empty string.
		/// </summary>
		public String GetValue( String key)
		{
			string ret = string.Empty;
			strDic.TryGetValue(key, out ret);
			return ret;
		}
	}

	/// <summary>
	/// Column positions 0 to 12 in the order Load fills strCol. INVLAID_INDEX is -1, and MAX_RECORD
	/// equals the column count, 13.
	/// </summary>
	public enum _ID
	{
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_NAME,
		ID_TYPE,
		ID_REQUEST_ACTIVITY_NUM,
		ID_REWARD_CHEST_CLAIMED_RES,
		ID_REWARD_CHEST_OPEN_RES,
		ID_REWARD_CHEST_CLOSE_RES,
		ID_REWARD_ITEM_1,
		ID_REWARD_ITEM_NUM_1,
		ID_REWARD_ITEM_2,
		ID_REWARD_ITEM_NUM_2,
		ID_REWARD_ITEM_3,
		ID_REWARD_ITEM_NUM_3,
		MAX_RECORD
	}
	
	/// <summary>
	/// Both collections hold the same Entry objects. The list keeps file order for iteration, and
	/// the dictionary serves id lookups.
	/// </summary>
	List<Entry> _entries = new List<Entry>();
	Dictionary<int,Entry> _entryByID = new Dictionary<int,Entry>();

	public String GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	
	public List<Entry> entries { get { return _entries; } }
	
	/// <summary>
	/// Returns null for an unknown id instead of throwing.
	/// </summary>
	public Entry GetEntryByID( int id)
	{
		Entry entry;
		if (_entryByID.TryGetValue( id, out entry))
			return entry;
		
		return null;
	}
	
	public void LoadTable( string content)
	{
		// Both collections are cleared first, so a parse that returns null leaves the table empty
		// instead of holding old rows.
		_entries.Clear();
		_entryByID.Clear();
		
		JSONObject _data = LoadFromStr(content);
		// A null parse result, already logged by LoadFromStr, is skipped without error. Valid JSON
		// that is not an array throws instead.
		if (_data != null)
		{
			if (_data.type != JSONObject.Type.ARRAY)
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", _data.type);
			
			for ( int idx = 0; idx < _data.Count; ++idx )
			{
				Entry entry = new Entry();
				entry.Load(_data[idx]);
				// Dictionary.Add throws on a repeated id. The rows before it stay loaded, and the
				// duplicate row ends up in neither collection.
				_entryByID.Add(entry.Id, entry);
				_entries.Add(entry);
			}
		}
	}

	/// <summary>
	/// Parse exceptions are logged and turned into null, which LoadTable treats as an empty table.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr)
	{
		try
		{
			return JSONObject.Create(jsonStr);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogError(e.Message);
			return null;
		}
	}
}
