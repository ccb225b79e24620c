/*
 * Parses a JSON array of m3_times_price records into Entry objects and indexes them by an integer
 * Id. LoadTable clears the list and the map, gets a parsed root from LoadFromStr, rejects any root
 * that is not an array, and loads each element into a new Entry. Each Entry stores id, name and
 * cost_gem as plain fields and folds the numbered extra_booster columns into two-slot arrays.
 * Every column's raw text is also kept in strCol by _ID and in strDic by key. Lookups return rows
 * only after LoadTable.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

// Loading From file m3_times_price
[System.Serializable]
public class ZTableM3TimesPrice : ZTableInterface
{
	public readonly static string KEY_ID = "id";
	public readonly static string KEY_NAME = "name";
	public readonly static string KEY_COST_GEM = "cost_gem";
	/// <summary>
	/// The numbered keys end in _1 and _2, while the arrays that hold them start at index 0.
	/// </summary>
	public readonly static string KEY_EXTRA_BOOSTER_1 = "extra_booster_1";
	public readonly static string KEY_EXTRA_BOOSTER_NUM_1 = "extra_booster_num_1";
	public readonly static string KEY_EXTRA_BOOSTER_2 = "extra_booster_2";
	public readonly static string KEY_EXTRA_BOOSTER_NUM_2 = "extra_booster_num_2";
	public readonly static string KEY_EXTRA_BOOSTER_ICON = "extra_booster_icon";

	// class datas
	public class Entry
	{
		private int _Id;
		private string _Name;
		private int _CostGem;
		/// <summary>
		/// Both counts are 2, matching the array sizes below and the bounds checks in the index
		/// getters.
		/// </summary>
		public readonly int _ExtraBoosterCount = 2;
		/// <summary>
		/// Slot 0 holds extra_booster_1 and slot 1 holds extra_booster_2.
		/// </summary>
		private string[] _ExtraBooster = new string[2];
		public readonly int _ExtraBoosterNumCount = 2;
		/// <summary>
		/// Slot 0 holds extra_booster_num_1 and slot 1 holds extra_booster_num_2.
		/// </summary>
		private int[] _ExtraBoosterNum = new int[2];
		private string _ExtraBoosterIcon;
		public string[] strCol;
		
		/// <summary>
		/// Built by Load; GetValue throws a NullReferenceException before Load has run.
		/// </summary>
		private Dictionary<string, string> strDic;
		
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
		
		public int CostGem
		{
			get
			{
				return _CostGem;
			}
		}
		
		/// <summary>
		/// Index 0 returns the extra_booster_1 value and index 1 the extra_booster_2 value; any
		/// other index, such as 2 or -1, returns string.Empty.
		/// </summary>
		public string GetExtraBoosterByIndex(int idx)
		{
			if (idx >= 0 && idx < 2)
			{
				return _ExtraBooster[idx];
			}
			return string.Empty;
		}
		
		/// <summary>
		/// GetExtraBoosterNumByIndex(1) returns the extra_booster_num_2 value; any index outside 0
		/// and 1 returns -1.
		/// </summary>
		public int GetExtraBoosterNumByIndex(int idx)
		{
			if (idx >= 0 && idx < 2)
			{
				return _ExtraBoosterNum[idx];
			}
			return -1;
		}
		
		public string ExtraBoosterIcon
		{
			get
			{
				return _ExtraBoosterIcon;
			}
		}
		
		/// <summary>
		/// Creates a new strCol and strDic on each call and reads every key three ways: into
		/// strDic, into its strCol slot, then into a typed field or array slot.
		/// </summary>
		public void Load(JSONObject obj)
		{
			// save data for export language or debug
			strCol = new string[(int)_ID.MAX_RECORD];
			for (int i=0; i<(int)_ID.MAX_RECORD; i++)
			{
				strCol[i] = string.Empty;
			}
			
			strDic = new Dictionary<string, string>();
			
			string value = string.Empty;
			
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_ID, string.Empty);
			strDic.Add(KEY_ID, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID, string.Empty);

			// process data for game
			obj.GetField(ref _Id, KEY_ID);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_NAME, string.Empty);
			strDic.Add(KEY_NAME, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME], KEY_NAME, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_COST_GEM, string.Empty);
			strDic.Add(KEY_COST_GEM, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_COST_GEM], KEY_COST_GEM, string.Empty);

			// process data for game
			obj.GetField(ref _CostGem, KEY_COST_GEM);
				
			// The two booster blocks alternate name and count, so record columns extra_booster_1,
			// extra_booster_num_1, extra_booster_2, extra_booster_num_2 fill strCol slots 3 to 6.
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_EXTRA_BOOSTER_1, string.Empty);
			strDic.Add(KEY_EXTRA_BOOSTER_1, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_EXTRA_BOOSTER_1], KEY_EXTRA_BOOSTER_1, string.Empty);

			// process data for game
			obj.GetField(ref _ExtraBooster[0], KEY_EXTRA_BOOSTER_1);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_EXTRA_BOOSTER_NUM_1, string.Empty);
			strDic.Add(KEY_EXTRA_BOOSTER_NUM_1, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_EXTRA_BOOSTER_NUM_1], KEY_EXTRA_BOOSTER_NUM_1, string.Empty);

			// process data for game
			obj.GetField(ref _ExtraBoosterNum[0], KEY_EXTRA_BOOSTER_NUM_1);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_EXTRA_BOOSTER_2, string.Empty);
			strDic.Add(KEY_EXTRA_BOOSTER_2, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_EXTRA_BOOSTER_2], KEY_EXTRA_BOOSTER_2, string.Empty);

			// process data for game
			obj.GetField(ref _ExtraBooster[1], KEY_EXTRA_BOOSTER_2);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_EXTRA_BOOSTER_NUM_2, string.Empty);
			strDic.Add(KEY_EXTRA_BOOSTER_NUM_2, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_EXTRA_BOOSTER_NUM_2], KEY_EXTRA_BOOSTER_NUM_2, string.Empty);

			// process data for game
			obj.GetField(ref _ExtraBoosterNum[1], KEY_EXTRA_BOOSTER_NUM_2);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_EXTRA_BOOSTER_ICON, string.Empty);
			strDic.Add(KEY_EXTRA_BOOSTER_ICON, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_EXTRA_BOOSTER_ICON], KEY_EXTRA_BOOSTER_ICON, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _ExtraBoosterIcon, KEY_EXTRA_BOOSTER_ICON, string.Empty);
		}
		
		/// <summary>
		/// On a key missing from strDic, TryGetValue sets value to null, so null comes back.
		/// </summary>
		public string GetValue(string key)
		{
			string value = string.Empty;
			strDic.TryGetValue(key, out value);
			return value;
		}
	}
	// end of class Entry

	public enum _ID
	{
		/// <summary>
		/// ID_ID is 0 and ID_EXTRA_BOOSTER_ICON is 7; MAX_RECORD, at 8, is the strCol length, and a
		/// new column goes before it.
		/// </summary>
		INVLAID_INDEX = -1,
		ID_ID,
		ID_NAME,
		ID_COST_GEM,
		ID_EXTRA_BOOSTER_1,
		ID_EXTRA_BOOSTER_NUM_1,
		ID_EXTRA_BOOSTER_2,
		ID_EXTRA_BOOSTER_NUM_2,
		ID_EXTRA_BOOSTER_ICON,
		MAX_RECORD,
	}

	private const string TAB_FILE_DATA = "m3_times_price";
	private List<Entry> _entries = new List<Entry>();
	/// <summary>
	/// GetEntryByID returns null when an id is absent.
	/// </summary>
	private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

	public ZTableM3TimesPrice()
	{
	}
	
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	
	public List<Entry> entries
	{
		get
		{
			return _entries;
		}
	}
	
	public Entry GetEntryByID(int id)
	{
		Entry result = null;
		if (_entryByID.TryGetValue(id, out result))
		{
			return result;
		}
		return null;
	}
	
	
	/// <summary>
	/// Clears first, so when LoadFromStr returns null the table ends up empty instead of keeping
	/// old rows.
	/// </summary>
	public void LoadTable(string content)
	{
		_entries.Clear();
		_entryByID.Clear();
		JSONObject jsonArr = LoadFromStr(content);
		if (jsonArr != null)
		{
			if (jsonArr.type != JSONObject.Type.ARRAY)
			{
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonArr.type);
			}
			for (int iter = 0; iter < jsonArr.Count; iter++)
			{
				Entry newEntry = new Entry();
				newEntry.Load(jsonArr[iter]);

				// add to original array
				_entryByID.Add(newEntry.Id, newEntry);
				// The map insert runs before this append, so a repeated Id throws in
				// Dictionary.Add, that record is kept in neither collection, and rows loaded
				// before it remain.
				_entries.Add(newEntry);

			}
		}
	}

	/// <summary>
	/// Logs the message of any parse exception and returns null, which LoadTable treats as no rows.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr)
	{
		try
		{
			JSONObject jsonArr = JSONObject.Create(jsonStr, -2, false, false);
			return jsonArr;
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.Message);
			return null;
		}
	}

}
// auto-generated data from tab file
