/*
 * Parses a JSON array of m3_swap records into Entry objects, each holding thirteen text columns,
 * and indexes them by a string Id. LoadTable clears the list and the map, gets a parsed root from
 * LoadFromStr, rejects any root that is not an array, then loads each element into a new Entry.
 * Every column lives three times in an Entry: a private string field behind a getter, a strCol
 * slot chosen by the matching _ID member, and a strDic item keyed by the column name. Lookups only
 * return rows once LoadTable has run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

// Loading From file m3_swap
[System.Serializable]
public class ZTableM3Swap : ZTableInterface
{
	/// <summary>
	/// Column names in the JSON records; each has a matching _ID member and a private field, and
	/// all three lists stay in the same order.
	/// </summary>
	public readonly static string KEY_ID = "id";
	public readonly static string KEY_EMPTY = "empty";
	public readonly static string KEY_NORMAL = "normal";
	public readonly static string KEY_LINE_H = "line_h";
	public readonly static string KEY_LINE_V = "line_v";
	public readonly static string KEY_BOMB = "bomb";
	public readonly static string KEY_COLOR_ERASE = "color_erase";
	public readonly static string KEY_SQUARE_ERASE = "square_erase";
	public readonly static string KEY_COIN = "coin";
	public readonly static string KEY_TIRE = "tire";
	public readonly static string KEY_HANOI = "hanoi";
	public readonly static string KEY_COLLECTION = "collection";
	public readonly static string KEY_ENERGY_BOMB = "energy_bomb";

	// class datas
	public class Entry
	{
		/// <summary>
		/// Every column in this table, Id included, is stored as text.
		/// </summary>
		private string _Id;
		private string _Empty;
		private string _Normal;
		private string _LineH;
		private string _LineV;
		private string _Bomb;
		private string _ColorErase;
		private string _SquareErase;
		private string _Coin;
		private string _Tire;
		private string _Hanoi;
		private string _Collection;
		private string _EnergyBomb;
		/// <summary>
		/// Raw column text, one slot for each _ID member below MAX_RECORD, thirteen in all.
		/// </summary>
		public string[] strCol;
		
		/// <summary>
		/// Column name to raw text, rebuilt by each Load call; GetValue reads it and throws a
		/// NullReferenceException before the first Load.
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
		
		/// <summary>
		/// This getter on the nested Entry hides nothing on string, since the class is Entry, not
		/// string; string.Empty inside Load still names the System.String member.
		/// </summary>
		public string Empty
		{
			get
			{
				return _Empty;
			}
		}
		
		public string Normal
		{
			get
			{
				return _Normal;
			}
		}
		
		public string LineH
		{
			get
			{
				return _LineH;
			}
		}
		
		public string LineV
		{
			get
			{
				return _LineV;
			}
		}
		
		public string Bomb
		{
			get
			{
				return _Bomb;
			}
		}
		
		public string ColorErase
		{
			get
			{
				return _ColorErase;
			}
		}
		
		public string SquareErase
		{
			get
			{
				return _SquareErase;
			}
		}
		
		public string Coin
		{
			get
			{
				return _Coin;
			}
		}
		
		public string Tire
		{
			get
			{
				return _Tire;
			}
		}
		
		public string Hanoi
		{
			get
			{
				return _Hanoi;
			}
		}
		
		public string Collection
		{
			get
			{
				return _Collection;
			}
		}
		
		public string EnergyBomb
		{
			get
			{
				return _EnergyBomb;
			}
		}
		
		/// <summary>
		/// Rebuilds strCol and strDic from scratch, so calling Load twice on one Entry keeps only
		/// the second record's raw text; strDic.Add never meets a repeated key because each key is
		/// added once per fresh dictionary.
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
			
			// Same three-step read for every column: the local value feeds strDic, the next call
			// fills the strCol slot, and the last fills the typed field.
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_ID, string.Empty);
			strDic.Add(KEY_ID, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _Id, KEY_ID, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_EMPTY, string.Empty);
			strDic.Add(KEY_EMPTY, value);
			// ID_EMPTY is 1, so this reads the empty column into strCol[1].
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_EMPTY], KEY_EMPTY, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _Empty, KEY_EMPTY, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_NORMAL, string.Empty);
			strDic.Add(KEY_NORMAL, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NORMAL], KEY_NORMAL, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _Normal, KEY_NORMAL, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_LINE_H, string.Empty);
			strDic.Add(KEY_LINE_H, value);
			// Horizontal and vertical line columns go to slots 3 and 4 in strCol.
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LINE_H], KEY_LINE_H, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _LineH, KEY_LINE_H, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_LINE_V, string.Empty);
			strDic.Add(KEY_LINE_V, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LINE_V], KEY_LINE_V, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _LineV, KEY_LINE_V, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_BOMB, string.Empty);
			strDic.Add(KEY_BOMB, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_BOMB], KEY_BOMB, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _Bomb, KEY_BOMB, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_COLOR_ERASE, string.Empty);
			strDic.Add(KEY_COLOR_ERASE, value);
			// ID_COLOR_ERASE is 6 and ID_SQUARE_ERASE is 7, so these fill strCol[6] and strCol[7].
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_COLOR_ERASE], KEY_COLOR_ERASE, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _ColorErase, KEY_COLOR_ERASE, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_SQUARE_ERASE, string.Empty);
			strDic.Add(KEY_SQUARE_ERASE, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_SQUARE_ERASE], KEY_SQUARE_ERASE, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _SquareErase, KEY_SQUARE_ERASE, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_COIN, string.Empty);
			strDic.Add(KEY_COIN, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_COIN], KEY_COIN, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _Coin, KEY_COIN, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_TIRE, string.Empty);
			strDic.Add(KEY_TIRE, value);
			// Columns from coin through energy_bomb fill slots 8 to 12, the last slot before
			// MAX_RECORD.
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_TIRE], KEY_TIRE, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _Tire, KEY_TIRE, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_HANOI, string.Empty);
			strDic.Add(KEY_HANOI, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_HANOI], KEY_HANOI, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _Hanoi, KEY_HANOI, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_COLLECTION, string.Empty);
			strDic.Add(KEY_COLLECTION, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_COLLECTION], KEY_COLLECTION, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _Collection, KEY_COLLECTION, string.Empty);
				
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_ENERGY_BOMB, string.Empty);
			strDic.Add(KEY_ENERGY_BOMB, value);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ENERGY_BOMB], KEY_ENERGY_BOMB, string.Empty);

			// process data for game
			obj.GetFieldUnescape(ref _EnergyBomb, KEY_ENERGY_BOMB, string.Empty);
		}
		
		/// <summary>
		/// value is overwritten with null by TryGetValue on a miss, so an unknown key returns null
		/// rather than string.Empty.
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
		/// Members after INVLAID_INDEX run from ID_ID at 0 to ID_ENERGY_BOMB at 12; MAX_RECORD, at
		/// 13, is the strCol length, and a new column must sit before it.
		/// </summary>
		INVLAID_INDEX = -1,
		ID_ID,
		ID_EMPTY,
		ID_NORMAL,
		ID_LINE_H,
		ID_LINE_V,
		ID_BOMB,
		ID_COLOR_ERASE,
		ID_SQUARE_ERASE,
		ID_COIN,
		ID_TIRE,
		ID_HANOI,
		ID_COLLECTION,
		ID_ENERGY_BOMB,
		MAX_RECORD,
	}

	private const string TAB_FILE_DATA = "m3_swap";
	private List<Entry> _entries = new List<Entry>();
	/// <summary>
	/// Map from Id text to Entry; GetEntryByID returns null when an id is absent.
	/// </summary>
	private Dictionary<string, Entry> _entryByID = new Dictionary<string, Entry>();

	public ZTableM3Swap()
	{
	}
	
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	
	/// <summary>
	/// Returns the live list, so a caller that changes it also changes what later reads through
	/// entries see.
	/// </summary>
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
	/// Clears before parsing, so a null result from LoadFromStr leaves the table empty instead of
	/// holding the previous rows.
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
			// Rows are appended in array order, so entries keeps the order of the JSON array.
			for (int iter = 0; iter < jsonArr.Count; iter++)
			{
				Entry newEntry = new Entry();
				newEntry.Load(jsonArr[iter]);

				// add to original array
				_entryByID.Add(newEntry.Id, newEntry);
				// The map insert runs first: a second record with the same Id makes Dictionary.Add
				// throw an ArgumentException, so that record is stored in neither collection and
				// the loop stops there.
				_entries.Add(newEntry);

			}
		}
	}

	/// <summary>
	/// Catches any exception from JSONObject.Create, writes only its message through Debug.LogError
	/// and returns null.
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
