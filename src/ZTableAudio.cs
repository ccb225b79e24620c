/*
 * Holds the audio table, read from a JSON array in which each element becomes an Entry. Each Entry
 * keeps every column three ways: as a typed backing field, as text in strCol indexed by _ID, and
 * as text in a dictionary keyed by the JSON key. LoadTable clears the table, parses the text
 * through LoadFromStr, and fills both the ordered list and the by-id dictionary. Text that fails
 * to parse leaves the table empty, and a parsed value that is not an array throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

[Serializable]
public class ZTableAudio : ZTableInterface
{
	/// <summary>
	/// Returned by GetInstanceFile as the table's data name.
	/// </summary>
	private const string TAB_FILE_DATA = "audio";
	/// <summary>
	/// Filled together with _entryByID, in JSON order.
	/// </summary>
	private List<ZTableAudio.Entry> _entries = new List<ZTableAudio.Entry> ();
	private Dictionary<int, ZTableAudio.Entry> _entryByID = new Dictionary<int, ZTableAudio.Entry>();

	public ZTableAudio ()
	{
	}

	public string GetInstanceFile ()
	{
		return TAB_FILE_DATA;
	}

	/// <summary>
	/// Column indices into strCol. Because INVLAID_INDEX is -1, ID_ID is 0 and ID_SCENES is 9, so
	/// MAX_RECORD equals 10, the length of strCol.
	/// </summary>
	public enum _ID
	{
		INVLAID_INDEX = -1,
		ID_ID,
		ID_NAME,
		ID_TYPE,
		ID_PROCEDURE_NAME,
		ID_RESOURCE,
		ID_MAX_COUNT,
		ID_MIN_INTERVAL,
		ID_OVERRUN,
		ID_IS_LOCALIZATION,
		ID_SCENES,
		MAX_RECORD
	}

	public class Entry
	{
		private int _Id;
		private string _Name;
		private int _Type;
		private string _ProcedureName;
		private string _Resource;
		private int _MaxCount;
		private int _MinInterval;
		private int _Overrun;
		private int _IsLocalization;
		private int _Scenes;
		/// <summary>
		/// Text of each column, indexed by (int)_ID; slots are empty strings before their key is
		/// read.
		/// </summary>
		public string[] strCol;
		/// <summary>
		/// Created by Load, so GetValue on an Entry that was never loaded throws a
		/// NullReferenceException.
		/// </summary>
		private Dictionary<string, string> strDic;

		public Entry ()
		{
		}

		public int Id {
			get {
				return this._Id;
			}
		}

		public string Name {
			get {
				return this._Name;
			}
		}

		public int Type {
			get {
				return this._Type;
			}
		}

		public string ProcedureName {
			get {
				return this._ProcedureName;
			}
		}

		public string Resource {
			get {
				return this._Resource;
			}
		}

		public int MaxCount {
			get {
				return this._MaxCount;
			}
		}

		public int MinInterval {
			get {
				return this._MinInterval;
			}
		}

		public int Overrun {
			get {
				return this._Overrun;
			}
		}

		public int IsLocalization {
			get {
				return this._IsLocalization;
			}
		}

		public int Scenes {
			get {
				return this._Scenes;
			}
		}

		/// <summary>
		/// Each of the ten keys is read three times in the same pattern: unescaped text added to
		/// strDic, unescaped text into its strCol slot, and then the typed value (int columns
		/// through GetField, string columns through GetFieldUnescape) into the backing field.
		/// </summary>
		public void Load (JSONObject obj)
		{
			int i;
			strCol = new string[10];
			// Pre-fills all ten slots so that none is left null.
			for (i = 0; i < 10; i++) {
				strCol [i] = string.Empty;
			}
			strDic = new Dictionary<string, string> ();
			string sTemp = string.Empty;
			sTemp = string.Empty;
			obj.GetFieldUnescape (ref sTemp, KEY_ID, string.Empty);
			// Every key is added once per Load, and strDic is recreated at the start, so Add never
			// meets a duplicate.
			strDic.Add (KEY_ID, sTemp);
			obj.GetFieldUnescape (ref strCol [(int)_ID.ID_ID], KEY_ID, string.Empty);
			obj.GetField (ref this._Id, KEY_ID, null);
			sTemp = string.Empty;
			obj.GetFieldUnescape (ref sTemp, KEY_NAME, string.Empty);
			strDic.Add (KEY_NAME, sTemp);
			obj.GetFieldUnescape (ref strCol [(int)_ID.ID_NAME], KEY_NAME, string.Empty);
			obj.GetFieldUnescape (ref this._Name, KEY_NAME, string.Empty);
			sTemp = string.Empty;
			obj.GetFieldUnescape (ref sTemp, KEY_TYPE, string.Empty);
			strDic.Add (KEY_TYPE, sTemp);
			obj.GetFieldUnescape (ref strCol [(int)_ID.ID_TYPE], KEY_TYPE, string.Empty);
			obj.GetField (ref this._Type, KEY_TYPE, null);
			sTemp = string.Empty;
			obj.GetFieldUnescape (ref sTemp, KEY_PROCEDURE_NAME, string.Empty);
			strDic.Add (KEY_PROCEDURE_NAME, sTemp);
			obj.GetFieldUnescape (ref strCol [(int)_ID.ID_PROCEDURE_NAME], KEY_PROCEDURE_NAME, string.Empty);
			obj.GetFieldUnescape (ref this._ProcedureName, KEY_PROCEDURE_NAME, string.Empty);
			sTemp = string.Empty;
			obj.GetFieldUnescape (ref sTemp, KEY_RESOURCE, string.Empty);
			strDic.Add (KEY_RESOURCE, sTemp);
			obj.GetFieldUnescape (ref strCol [(int)_ID.ID_RESOURCE], KEY_RESOURCE, string.Empty);
			obj.GetFieldUnescape (ref this._Resource, KEY_RESOURCE, string.Empty);
			sTemp = string.Empty;
			obj.GetFieldUnescape (ref sTemp, KEY_MAX_COUNT, string.Empty);
			strDic.Add (KEY_MAX_COUNT, sTemp);
			obj.GetFieldUnescape (ref strCol [(int)_ID.ID_MAX_COUNT], KEY_MAX_COUNT, string.Empty);
			obj.GetField (ref this._MaxCount, KEY_MAX_COUNT, null);
			sTemp = string.Empty;
			obj.GetFieldUnescape (ref sTemp, KEY_MIN_INTERVAL, string.Empty);
			strDic.Add (KEY_MIN_INTERVAL, sTemp);
			obj.GetFieldUnescape (ref strCol [(int)_ID.ID_MIN_INTERVAL], KEY_MIN_INTERVAL, string.Empty);
			obj.GetField (ref this._MinInterval, KEY_MIN_INTERVAL, null);
			sTemp = string.Empty;
			obj.GetFieldUnescape (ref sTemp, KEY_OVERRUN, string.Empty);
			strDic.Add (KEY_OVERRUN, sTemp);
			obj.GetFieldUnescape (ref strCol [(int)_ID.ID_OVERRUN], KEY_OVERRUN, string.Empty);
			obj.GetField (ref this._Overrun, KEY_OVERRUN, null);
			sTemp = string.Empty;
			obj.GetFieldUnescape (ref sTemp, KEY_IS_LOCALIZATION, string.Empty);
			strDic.Add (KEY_IS_LOCALIZATION, sTemp);
			obj.GetFieldUnescape (ref strCol [(int)_ID.ID_IS_LOCALIZATION], KEY_IS_LOCALIZATION, string.Empty);
			obj.GetField (ref this._IsLocalization, KEY_IS_LOCALIZATION, null);
			sTemp = string.Empty;
			obj.GetFieldUnescape (ref sTemp, KEY_SCENES, string.Empty);
			strDic.Add (KEY_SCENES, sTemp);
			obj.GetFieldUnescape (ref strCol [(int)_ID.ID_SCENES], KEY_SCENES, string.Empty);
			obj.GetField (ref this._Scenes, KEY_SCENES, null);

		}

		/// <summary>
		/// When the key is absent, TryGetValue sets sTemp to null, so an unknown key returns null
		/// rather than an empty string.
		/// </summary>
		public string GetValue (string key)
		{
			string sTemp = string.Empty;
			strDic.TryGetValue (key, out sTemp);
			return sTemp;
		}
	}

	public List<ZTableAudio.Entry> entries {
		get {
			return this._entries;
		}
	}
	/// <summary>
	/// Returns null for an id with no entry.
	/// </summary>
	public ZTableAudio.Entry GetEntryByID (int id)
	{
		ZTableAudio.Entry ret = null;
		if (_entryByID.TryGetValue(id, out ret))
		{
			return ret;
		}
		return null;
	}
	/// <summary>
	/// JSON field names, shared by Entry.Load and by callers of GetValue.
	/// </summary>
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_NAME = "name";
	public static readonly string KEY_TYPE = "type";
	public static readonly string KEY_PROCEDURE_NAME = "procedure_name";
	public static readonly string KEY_RESOURCE = "resource";
	public static readonly string KEY_MAX_COUNT = "max_count";
	public static readonly string KEY_MIN_INTERVAL = "min_interval";
	public static readonly string KEY_OVERRUN = "overrun";
	public static readonly string KEY_IS_LOCALIZATION = "is_localization";
	public static readonly string KEY_SCENES = "scenes";

	/// <summary>
	/// Both collections are cleared first, so a reload replaces the whole table.
	/// </summary>
	public void LoadTable (string content)
	{
		this._entries.Clear ();
		this._entryByID.Clear();

		JSONObject obj = this.LoadFromStr (content);
		if (obj != null) {
			if (obj.type != JSONObject.Type.ARRAY) {
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", obj.type);
			}

			for (int i = 0; i < obj.Count; i++) {
				ZTableAudio.Entry temp = new ZTableAudio.Entry ();
				temp.Load (obj [i]);
				// A repeated Id makes Dictionary.Add throw an ArgumentException, leaving the table
				// holding only the entries loaded before it.
				this._entryByID.Add(temp.Id, temp);
				this._entries.Add (temp);
			}
		}
	}

	public JSONObject LoadFromStr (string jsonStr)
	{
		try
		{
			JSONObject temp = JSONObject.Create(jsonStr, -2, false, false);
			return temp;
		}
		catch (Exception ex)
		{
			// Parse errors are logged and turned into null, which LoadTable treats as an empty
			// table.
			Debug.LogError(ex.Message);
			return null;
		}
	}
}
