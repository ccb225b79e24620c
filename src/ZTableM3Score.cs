/*
 * Parses a JSON array of records for the m3_score table into Entry objects and indexes them by a
 * string Id. LoadTable clears the list and the map, hands the text to LoadFromStr, and calls
 * Entry.Load on each element in array order. Each Entry stores its columns as typed fields, as raw
 * text in strCol indexed by _ID, and as raw text in strDic keyed by column name. Lookups through
 * GetEntryByID or entries only see rows after LoadTable has run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

// Loading From file m3_score
[System.Serializable]
public class ZTableM3Score : ZTableInterface
{
	/// <summary>
	/// JSON keys for the four columns; GetValue takes these same strings.
	/// </summary>
	public readonly static string KEY_ID = "id";
	public readonly static string KEY_DESCRIPTION = "description";
	public readonly static string KEY_SCORE = "score";
	public readonly static string KEY_LEVEL_SCORE = "level_score";

	// class datas
	public class Entry
	{
		/// <summary>
		/// Id is kept as text here, so table lookups compare strings: an id of "7" and one of "07"
		/// are different keys.
		/// </summary>
		private string _Id;
		private string _Description;
		private int _Score;
		private int _LevelScore;
		/// <summary>
		/// Raw text per column, one slot for each _ID member below MAX_RECORD, filled with
		/// string.Empty before the keys are read.
		/// </summary>
		public string[] strCol;
		
		/// <summary>
		/// Raw text by column name; it exists only once Load has run, so GetValue needs Load first.
		/// </summary>
		private Dictionary<string, string> strDic;
		
		public Entry()
		{
		}
		
		public string Id
		{
			get
			{
				return _Id;
			}
		}
		
		public string Description
		{
			get
			{
				return _Description;
			}
		}
		
		public int Score
		{
			get
			{
				return _Score;
			}
		}
		
		public int LevelScore
		{
			get
			{
				return _LevelScore;
			}
		}
		
		/// <summary>
		/// Each column is read three times from the same JSONObject: into the local value for
		/// strDic, into its strCol slot, then into the typed field.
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
			obj.GetFieldUnescape(ref _Id, KEY_ID, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_DESCRIPTION, string.Empty);
			strDic.Add(KEY_DESCRIPTION, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DESCRIPTION], KEY_DESCRIPTION, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _Description, KEY_DESCRIPTION, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_SCORE, string.Empty);
			strDic.Add(KEY_SCORE, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_SCORE], KEY_SCORE, string.Empty);

			// process data for game
			obj.GetField(ref _Score, KEY_SCORE);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_LEVEL_SCORE, string.Empty);
			strDic.Add(KEY_LEVEL_SCORE, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LEVEL_SCORE], KEY_LEVEL_SCORE, string.Empty);

			// process data for game
			obj.GetField(ref _LevelScore, KEY_LEVEL_SCORE);
		}
		
		/// <summary>
		/// TryGetValue leaves value null on a miss, so an unknown key returns null.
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
		/// ID_ID is 0, ID_DESCRIPTION 1, ID_SCORE 2 and ID_LEVEL_SCORE 3; MAX_RECORD is 4 and sizes
		/// strCol.
		/// </summary>
		INVLAID_INDEX = -1,
		ID_ID,
		ID_DESCRIPTION,
		ID_SCORE,
		ID_LEVEL_SCORE,
		MAX_RECORD,
	}

	private const string TAB_FILE_DATA = "m3_score";
	private List<Entry> _entries = new List<Entry>();
	/// <summary>
	/// GetEntryByID returns null when the id is absent.
	/// </summary>
	private Dictionary<string, Entry> _entryByID = new Dictionary<string, Entry>();

	public ZTableM3Score()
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
	
	public Entry GetEntryByID(string id)
	{
		Entry result = null;
		if (_entryByID.TryGetValue(id, out result))
		{
			return result;
		}
		return null;
	}
	
	
	/// <summary>
	/// Clearing comes first, so a failed parse leaves an empty table; a non-array root throws the
	/// ZTableException.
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
				// Insertion into _entryByID comes before this append, so a record whose Id repeats
				// an earlier one throws in Dictionary.Add and is kept in neither collection.
				_entries.Add(newEntry);

			}
		}
	}

	/// <summary>
	/// Any parse exception is logged by message and turned into a null return.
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
