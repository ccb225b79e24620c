/*
 * Parses a JSON array of records for the m3_praise table into Entry objects and indexes them by
 * their integer Id. LoadTable clears both collections, hands the text to LoadFromStr, and calls
 * Entry.Load on each array element. Each Entry keeps every column three ways: as a typed field for
 * game code, as raw text in strCol indexed by _ID, and as raw text in strDic keyed by column name.
 * GetEntryByID and entries only show rows after LoadTable has run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

// Loading From file m3_praise
[System.Serializable]
public class ZTableM3Praise : ZTableInterface
{
	/// <summary>
	/// Column names in each JSON record; Load reads each one into strDic, into strCol and into a
	/// typed field, and GetValue accepts the same strings.
	/// </summary>
	public readonly static string KEY_ID = "id";
	public readonly static string KEY_NAME = "name";
	public readonly static string KEY_MATCH_ROUND = "match_round";
	public readonly static string KEY_ANI_RES = "ani_res";

	// class datas
	public class Entry
	{
		private int _Id;
		private string _Name;
		private int _MatchRound;
		private string _AniRes;
		/// <summary>
		/// Raw text of each column, indexed by casting an _ID value; Load sets every slot to
		/// string.Empty before reading any key.
		/// </summary>
		public string[] strCol;
		
		/// <summary>
		/// Column key to raw text, built by Load; GetValue throws a NullReferenceException if Load
		/// has not run on this Entry.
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
		
		public int MatchRound
		{
			get
			{
				return _MatchRound;
			}
		}
		
		public string AniRes
		{
			get
			{
				return _AniRes;
			}
		}
		
		/// <summary>
		/// Builds a new strCol and strDic on every call, so a second call on the same Entry keeps
		/// only the second record's raw text.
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
			obj.GetFieldUnescape(ref value, KEY_MATCH_ROUND, string.Empty);
			strDic.Add(KEY_MATCH_ROUND, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_MATCH_ROUND], KEY_MATCH_ROUND, string.Empty);

			// process data for game
			obj.GetField(ref _MatchRound, KEY_MATCH_ROUND);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_ANI_RES, string.Empty);
			strDic.Add(KEY_ANI_RES, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ANI_RES], KEY_ANI_RES, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _AniRes, KEY_ANI_RES, string.Empty);
		}
		
		/// <summary>
		/// On a key that was never added, TryGetValue sets value to null, so null rather than
		/// string.Empty comes back.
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
		/// Members after INVLAID_INDEX are strCol slots, from ID_ID at 0 to ID_ANI_RES at 3;
		/// MAX_RECORD, at 4, is the array length, so a new column goes before it.
		/// </summary>
		INVLAID_INDEX = -1,
		ID_ID,
		ID_NAME,
		ID_MATCH_ROUND,
		ID_ANI_RES,
		MAX_RECORD,
	}

	private const string TAB_FILE_DATA = "m3_praise";
	private List<Entry> _entries = new List<Entry>();
	/// <summary>
	/// GetEntryByID reads this map and returns null on a miss.
	/// </summary>
	private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

	public ZTableM3Praise()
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
	/// Both collections are cleared first, so when LoadFromStr returns null the table ends up empty
	/// instead of keeping its earlier rows.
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
				// The by-id insert runs before this append: a second record with the same Id makes
				// Dictionary.Add throw an ArgumentException, so that record lands in neither
				// collection while earlier rows stay loaded.
				_entries.Add(newEntry);

			}
		}
	}

	/// <summary>
	/// Catches any exception from JSONObject.Create, logs only its message and returns null, which
	/// LoadTable treats as no rows.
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
