/*
 * Holds the story_content table. LoadTable parses a JSON array string, builds one Entry per
 * element and indexes each entry by its id, and callers then read rows through entries or
 * GetEntryByID. Each Entry.Load reads all thirty columns three ways: raw text by column key in a
 * dictionary, raw text by column position in an array, and a typed copy behind a read-only
 * property. The three option groups sit in length-3 arrays and are read through index getters.
 * LoadTable must run before any lookup, and each call replaces the previous rows.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class ZTableStoryContent : ZTableInterface
{
	/// <summary>
	/// Returned by GetInstanceFile as the name that identifies this table's data.
	/// </summary>
	const string TAB_FILE_DATA = "story_content";

	/// <summary>
	/// Keeps rows in file order, while _entryByID gives lookup by id. LoadTable fills both
	/// together.
	/// </summary>
	List<Entry> _entries = new List<Entry>();
	Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

	////////////////////////////////////////////////////////////
	/// Implement the Interface
	public string GetInstanceFile()
	{
		// Always the same name, whatever has been loaded.
		return TAB_FILE_DATA;
	}
	/// Implement the Interface
	////////////////////////////////////////////////////////////

	public List<Entry> entries
	{
		// Returns the internal list itself, not a copy, so changes made by a caller alter the
		// table, and the next LoadTable clears that list.
		get { return _entries; }
	}
	
	public Entry GetEntryByID(int id)
	{
		ZTableStoryContent.Entry entry = null;
		// An unknown id, or any id before LoadTable has run, gives null rather than an exception,
		// so callers must check the result.
		if(_entryByID.TryGetValue(id, out entry))
		{
			return entry;
		}

		return null;
	}
	
	/// <summary>
	/// Replaces the whole table from a JSON text whose top level must be an array of row objects.
	/// </summary>
	public void LoadTable(string content)
	{
		// Both collections are cleared first, so a reload never mixes old rows with new ones. If
		// parsing fails, the table is left empty.
		_entries.Clear();
		_entryByID.Clear();
		
		JSONObject json = LoadFromStr(content);
		
		// A null result means LoadFromStr caught and logged a parse exception. The table then
		// stays empty and no exception reaches the caller.
		if(json != null)
		{
			// An object or a scalar at the top level is rejected with a ZTableException that names
			// the type found.
			if(json.type != JSONObject.Type.ARRAY)
			{
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", json.type);
			}
			
			for(int i = 0; i < json.Count; ++i)
			{
				Entry entry = new Entry();
				entry.Load(json[i]);

				// Dictionary.Add throws on a repeated id. Rows read before the duplicate stay in
				// both collections, and the duplicate itself is never added to _entries, because
				// the dictionary insert comes first.
				_entryByID.Add(entry.Id, entry);
				_entries.Add(entry);
			}
		}
	}
	
	/// <summary>
	/// Wraps JSONObject.Create so that any exception it throws is logged by message and turned into
	/// a null return, which LoadTable treats as empty input.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr){
		try		
		{
			JSONObject json = JSONObject.Create (jsonStr);
			return json;
		}
		catch(System.Exception e)
		{
			UnityEngine.Debug.LogError(e.Message);
			return null;
		}
	}
	
	/// <summary>
	/// Column names used both as JSON field names in Entry.Load and as keys for Entry.GetValue. For
	/// example, GetValue(KEY_CONTENT) returns the raw text of the content column.
	/// </summary>
	public readonly static string KEY_ID = "id";
	public readonly static string KEY_NAME = "name";
	public readonly static string KEY_TYPE = "type";
	public readonly static string KEY_UI_ANI_OPEN = "ui_ani_open";
	public readonly static string KEY_UI_ANI_CLOSE = "ui_ani_close";
	public readonly static string KEY_UI_BG_RES = "ui_bg_res";
	public readonly static string KEY_BG_ANI_ENTER = "bg_ani_enter";
	public readonly static string KEY_BG_ANI_LEAVE = "bg_ani_leave";
	public readonly static string KEY_UI_MID_IMAGE = "ui_mid_image";
	public readonly static string KEY_ROLE_POSITION = "role_position";
	public readonly static string KEY_ROLE_PREFAB = "role_prefab";
	public readonly static string KEY_ROLE_ANIMATION = "role_animation";
	public readonly static string KEY_ROLE_NAME = "role_name";
	public readonly static string KEY_ROLE_ANI_OPEN = "role_ani_open";
	public readonly static string KEY_ROLE_ANI_CLOSE = "role_ani_close";
	public readonly static string KEY_MOBILE_NAME = "mobile_name";
	public readonly static string KEY_MOBILE_TITLE = "mobile_title";
	public readonly static string KEY_MOBILE_BG = "mobile_bg";
	public readonly static string KEY_AUTO_PLAY_TIME = "auto_play_time";
	public readonly static string KEY_EFFECT_RES = "effect_res";
	public readonly static string KEY_CONTENT = "content";
	public readonly static string KEY_OPTION_1 = "option_1";
	public readonly static string KEY_OPTION_TYPE_1 = "option_type_1";
	public readonly static string KEY_OPTION_PARAM_1 = "option_param_1";
	public readonly static string KEY_OPTION_2 = "option_2";
	public readonly static string KEY_OPTION_TYPE_2 = "option_type_2";
	public readonly static string KEY_OPTION_PARAM_2 = "option_param_2";
	public readonly static string KEY_OPTION_3 = "option_3";
	public readonly static string KEY_OPTION_TYPE_3 = "option_type_3";
	public readonly static string KEY_OPTION_PARAM_3 = "option_param_3";
	
	/// <summary>
	/// Column positions in the same order as the KEY_ constants and as the strCol slots filled in
	/// Entry.Load. For example, ID_CONTENT is 20 and the content text goes to strCol[20].
	/// </summary>
	public enum _ID
	{
		/// <summary>
		/// Sits outside the 0-based column range.
		/// </summary>
		INVLAID_INDEX = -1, 
		ID_ID = 0, 
		ID_NAME, 
		ID_TYPE, 
		ID_UI_ANI_OPEN, 
		ID_UI_ANI_CLOSE, 
		ID_UI_BG_RES, 
		ID_BG_ANI_ENTER, 
		ID_BG_ANI_LEAVE, 
		ID_UI_MID_IMAGE, 
		ID_ROLE_POSITION, 
		ID_ROLE_PREFAB, 
		ID_ROLE_ANIMATION, 
		ID_ROLE_NAME, 
		ID_ROLE_ANI_OPEN, 
		ID_ROLE_ANI_CLOSE, 
		ID_MOBILE_NAME, 
		ID_MOBILE_TITLE, 
		ID_MOBILE_BG, 
		ID_AUTO_PLAY_TIME, 
		ID_EFFECT_RES, 
		ID_CONTENT, 
		ID_OPTION_1, 
		ID_OPTION_TYPE_1, 
		ID_OPTION_PARAM_1, 
		ID_OPTION_2, 
		ID_OPTION_TYPE_2, 
		ID_OPTION_PARAM_2, 
		ID_OPTION_3, 
		ID_OPTION_TYPE_3, 
		ID_OPTION_PARAM_3, 
		/// <summary>
		/// Equals the column count: thirty columns, 0 through 29, which matches the length of
		/// strCol.
		/// </summary>
		MAX_RECORD 
	}
	
	/// <summary>
	/// One row of the table. Load writes all of its fields, and afterwards it exposes them only
	/// through read-only properties and getters.
	/// </summary>
	public class Entry
	{
		int _Id;
		public int Id
		{ 
			get { return _Id; }
		}
		
		string _Name;
		public string Name
		{ 
			get { return _Name; }
		}
		
		int _Type;
		public int Type
		{ 
			get { return _Type; }
		}
		
		int _UiAniOpen;
		public int UiAniOpen
		{ 
			get { return _UiAniOpen; }
		}
		
		int _UiAniClose;
		public int UiAniClose
		{ 
			get { return _UiAniClose; }
		}
		
		string _UiBgRes;
		public string UiBgRes
		{ 
			get { return _UiBgRes; }
		}
		
		int _BgAniEnter;
		public int BgAniEnter
		{ 
			get { return _BgAniEnter; }
		}
		
		int _BgAniLeave;
		public int BgAniLeave
		{ 
			get { return _BgAniLeave; }
		}
		
		string _UiMidImage;
		public string UiMidImage
		{ 
			get { return _UiMidImage; }
		}
		
		int _RolePosition;
		public int RolePosition
		{ 
			get { return _RolePosition; }
		}
		
		string _RolePrefab;
		public string RolePrefab
		{ 
			get { return _RolePrefab; }
		}
		
		string _RoleAnimation;
		public string RoleAnimation
		{ 
			get { return _RoleAnimation; }
		}
		
		string _RoleName;
		public string RoleName
		{ 
			get { return _RoleName; }
		}
		
		int _RoleAniOpen;
		public int RoleAniOpen
		{ 
			get { return _RoleAniOpen; }
		}
		
		int _RoleAniClose;
		public int RoleAniClose
		{ 
			get { return _RoleAniClose; }
		}
		
		string _MobileName;
		public string MobileName
		{ 
			get { return _MobileName; }
		}
		
		string _MobileTitle;
		public string MobileTitle
		{ 
			get { return _MobileTitle; }
		}
		
		string _MobileBg;
		public string MobileBg
		{ 
			get { return _MobileBg; }
		}
		
		/// <summary>
		/// The only floating-point column. Its raw text is still kept in strCol[18] and under
		/// KEY_AUTO_PLAY_TIME.
		/// </summary>
		float _AutoPlayTime;
		public float AutoPlayTime
		{ 
			get { return _AutoPlayTime; }
		}
		
		string _EffectRes;
		public string EffectRes
		{ 
			get { return _EffectRes; }
		}
		
		string _Content;
		public string Content
		{ 
			get { return _Content; }
		}
		
		/// <summary>
		/// Upper bound checked by GetOptionByIndex, equal to the length of _Option.
		/// </summary>
		public readonly int _OptionCount = 3;
		/// <summary>
		/// Raw column text by column position, 30 slots matching _ID. It is public and reassigned
		/// on every Load.
		/// </summary>
		public string[] strCol = null;
		/// <summary>
		/// Raw column text by column key, read through GetValue. It is null until Load runs.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, string> strDic = null;
		
		/// <summary>
		/// Slot 0 holds option_1, slot 1 option_2 and slot 2 option_3, and the same shift applies
		/// to _OptionType and _OptionParam.
		/// </summary>
		string[] _Option = new string[3];
		public readonly int _OptionTypeCount = 3;
		int[] _OptionType = new int[3];
		public readonly int _OptionParamCount = 3;
		string[] _OptionParam = new string[3];
		
		/// <summary>
		/// Index 0 returns the option_1 text. Any index outside 0..2, such as 3 or -1, returns
		/// string.Empty instead of throwing.
		/// </summary>
		public string GetOptionByIndex (int idx)
		{
			if (idx >= 0 && idx < _OptionCount) {          
				return _Option [idx];
			}
			
			return string.Empty;
		}
		
		/// <summary>
		/// An out-of-range index gives -1, which the caller must tell apart from a real type value
		/// read from the table.
		/// </summary>
		public int GetOptionTypeByIndex (int idx)
		{
			if (idx >= 0 && idx < _OptionTypeCount) {          
				return _OptionType [idx];
			}
			
			return -1;
		}
		
		/// <summary>
		/// Same 0-based mapping as GetOptionByIndex: index 2 returns option_param_3, and out of
		/// range gives string.Empty.
		/// </summary>
		public string GetOptionParamByIndex (int idx)
		{
			if (idx >= 0 && idx < _OptionParamCount) {          
				return _OptionParam [idx];
			}
			
			return string.Empty;
		}
		
		
		/// <summary>
		/// For each of the thirty columns, in _ID order, this reads the field three times: raw
		/// unescaped text into strDic, the same text into its strCol slot, and a typed value into
		/// the backing field.
		/// </summary>
		public void Load(JSONObject obj)
		{
			// A fresh array on each call, so a reload does not keep text from the previous row.
			strCol = new string[30];
			
			// Pre-filling every slot with empty text means a slot that a read leaves untouched
			// holds an empty string, not null.
			for(int i = 0; i < 30; i++) {
			    strCol[i] = string.Empty; 
			}
			
			// A new dictionary on each Load, because Add throws on a key that is already present
			// and every column key is added once.
			strDic = new System.Collections.Generic.Dictionary<string, string>();
			
			string strValue = string.Empty;
			
			// Reset before each column read so that, if the read leaves the ref untouched, the
			// previous column's text is not stored under this key.
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ID, string.Empty);
			strDic.Add(KEY_ID, strValue);
			obj.GetFieldUnescape(ref strCol[0], KEY_ID, string.Empty);
			// The id is read typed into _Id, which LoadTable uses as the dictionary key for this
			// row.
			obj.GetField(ref _Id, KEY_ID, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_NAME, string.Empty);
			strDic.Add(KEY_NAME, strValue);
			obj.GetFieldUnescape(ref strCol[1], KEY_NAME, string.Empty);
			// Text columns go through GetFieldUnescape for their typed copy as well. Numeric
			// columns such as type use GetField.
			obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_TYPE, string.Empty);
			strDic.Add(KEY_TYPE, strValue);
			obj.GetFieldUnescape(ref strCol[2], KEY_TYPE, string.Empty);
			obj.GetField(ref _Type, KEY_TYPE, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_UI_ANI_OPEN, string.Empty);
			strDic.Add(KEY_UI_ANI_OPEN, strValue);
			obj.GetFieldUnescape(ref strCol[3], KEY_UI_ANI_OPEN, string.Empty);
			obj.GetField(ref _UiAniOpen, KEY_UI_ANI_OPEN, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_UI_ANI_CLOSE, string.Empty);
			strDic.Add(KEY_UI_ANI_CLOSE, strValue);
			obj.GetFieldUnescape(ref strCol[4], KEY_UI_ANI_CLOSE, string.Empty);
			obj.GetField(ref _UiAniClose, KEY_UI_ANI_CLOSE, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_UI_BG_RES, string.Empty);
			strDic.Add(KEY_UI_BG_RES, strValue);
			obj.GetFieldUnescape(ref strCol[5], KEY_UI_BG_RES, string.Empty);
			obj.GetFieldUnescape(ref _UiBgRes, KEY_UI_BG_RES, string.Empty);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_BG_ANI_ENTER, string.Empty);
			strDic.Add(KEY_BG_ANI_ENTER, strValue);
			obj.GetFieldUnescape(ref strCol[6], KEY_BG_ANI_ENTER, string.Empty);
			obj.GetField(ref _BgAniEnter, KEY_BG_ANI_ENTER, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_BG_ANI_LEAVE, string.Empty);
			strDic.Add(KEY_BG_ANI_LEAVE, strValue);
			obj.GetFieldUnescape(ref strCol[7], KEY_BG_ANI_LEAVE, string.Empty);
			obj.GetField(ref _BgAniLeave, KEY_BG_ANI_LEAVE, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_UI_MID_IMAGE, string.Empty);
			strDic.Add(KEY_UI_MID_IMAGE, strValue);
			obj.GetFieldUnescape(ref strCol[8], KEY_UI_MID_IMAGE, string.Empty);
			obj.GetFieldUnescape(ref _UiMidImage, KEY_UI_MID_IMAGE, string.Empty);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ROLE_POSITION, string.Empty);
			strDic.Add(KEY_ROLE_POSITION, strValue);
			obj.GetFieldUnescape(ref strCol[9], KEY_ROLE_POSITION, string.Empty);
			obj.GetField(ref _RolePosition, KEY_ROLE_POSITION, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ROLE_PREFAB, string.Empty);
			strDic.Add(KEY_ROLE_PREFAB, strValue);
			obj.GetFieldUnescape(ref strCol[10], KEY_ROLE_PREFAB, string.Empty);
			obj.GetFieldUnescape(ref _RolePrefab, KEY_ROLE_PREFAB, string.Empty);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ROLE_ANIMATION, string.Empty);
			strDic.Add(KEY_ROLE_ANIMATION, strValue);
			obj.GetFieldUnescape(ref strCol[11], KEY_ROLE_ANIMATION, string.Empty);
			obj.GetFieldUnescape(ref _RoleAnimation, KEY_ROLE_ANIMATION, string.Empty);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ROLE_NAME, string.Empty);
			strDic.Add(KEY_ROLE_NAME, strValue);
			obj.GetFieldUnescape(ref strCol[12], KEY_ROLE_NAME, string.Empty);
			obj.GetFieldUnescape(ref _RoleName, KEY_ROLE_NAME, string.Empty);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ROLE_ANI_OPEN, string.Empty);
			strDic.Add(KEY_ROLE_ANI_OPEN, strValue);
			obj.GetFieldUnescape(ref strCol[13], KEY_ROLE_ANI_OPEN, string.Empty);
			obj.GetField(ref _RoleAniOpen, KEY_ROLE_ANI_OPEN, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ROLE_ANI_CLOSE, string.Empty);
			strDic.Add(KEY_ROLE_ANI_CLOSE, strValue);
			obj.GetFieldUnescape(ref strCol[14], KEY_ROLE_ANI_CLOSE, string.Empty);
			obj.GetField(ref _RoleAniClose, KEY_ROLE_ANI_CLOSE, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_MOBILE_NAME, string.Empty);
			strDic.Add(KEY_MOBILE_NAME, strValue);
			obj.GetFieldUnescape(ref strCol[15], KEY_MOBILE_NAME, string.Empty);
			obj.GetFieldUnescape(ref _MobileName, KEY_MOBILE_NAME, string.Empty);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_MOBILE_TITLE, string.Empty);
			strDic.Add(KEY_MOBILE_TITLE, strValue);
			obj.GetFieldUnescape(ref strCol[16], KEY_MOBILE_TITLE, string.Empty);
			obj.GetFieldUnescape(ref _MobileTitle, KEY_MOBILE_TITLE, string.Empty);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_MOBILE_BG, string.Empty);
			strDic.Add(KEY_MOBILE_BG, strValue);
			obj.GetFieldUnescape(ref strCol[17], KEY_MOBILE_BG, string.Empty);
			obj.GetFieldUnescape(ref _MobileBg, KEY_MOBILE_BG, string.Empty);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_AUTO_PLAY_TIME, string.Empty);
			strDic.Add(KEY_AUTO_PLAY_TIME, strValue);
			obj.GetFieldUnescape(ref strCol[18], KEY_AUTO_PLAY_TIME, string.Empty);
			// AutoPlayTime is read typed as a float, and its raw text stays available through
			// strCol and GetValue.
			obj.GetField(ref _AutoPlayTime, KEY_AUTO_PLAY_TIME, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_EFFECT_RES, string.Empty);
			strDic.Add(KEY_EFFECT_RES, strValue);
			obj.GetFieldUnescape(ref strCol[19], KEY_EFFECT_RES, string.Empty);
			obj.GetFieldUnescape(ref _EffectRes, KEY_EFFECT_RES, string.Empty);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_CONTENT, string.Empty);
			strDic.Add(KEY_CONTENT, strValue);
			obj.GetFieldUnescape(ref strCol[20], KEY_CONTENT, string.Empty);
			obj.GetFieldUnescape(ref _Content, KEY_CONTENT, string.Empty);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_OPTION_1, string.Empty);
			strDic.Add(KEY_OPTION_1, strValue);
			obj.GetFieldUnescape(ref strCol[21], KEY_OPTION_1, string.Empty);
			// Option text, type and parameter for the first group all land in slot 0 of their
			// arrays.
			obj.GetField(ref _Option[0], KEY_OPTION_1, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_OPTION_TYPE_1, string.Empty);
			strDic.Add(KEY_OPTION_TYPE_1, strValue);
			obj.GetFieldUnescape(ref strCol[22], KEY_OPTION_TYPE_1, string.Empty);
			obj.GetField(ref _OptionType[0], KEY_OPTION_TYPE_1, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_OPTION_PARAM_1, string.Empty);
			strDic.Add(KEY_OPTION_PARAM_1, strValue);
			obj.GetFieldUnescape(ref strCol[23], KEY_OPTION_PARAM_1, string.Empty);
			obj.GetField(ref _OptionParam[0], KEY_OPTION_PARAM_1, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_OPTION_2, string.Empty);
			strDic.Add(KEY_OPTION_2, strValue);
			obj.GetFieldUnescape(ref strCol[24], KEY_OPTION_2, string.Empty);
			// The second option group fills slot 1 of each array.
			obj.GetField(ref _Option[1], KEY_OPTION_2, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_OPTION_TYPE_2, string.Empty);
			strDic.Add(KEY_OPTION_TYPE_2, strValue);
			obj.GetFieldUnescape(ref strCol[25], KEY_OPTION_TYPE_2, string.Empty);
			obj.GetField(ref _OptionType[1], KEY_OPTION_TYPE_2, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_OPTION_PARAM_2, string.Empty);
			strDic.Add(KEY_OPTION_PARAM_2, strValue);
			obj.GetFieldUnescape(ref strCol[26], KEY_OPTION_PARAM_2, string.Empty);
			obj.GetField(ref _OptionParam[1], KEY_OPTION_PARAM_2, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_OPTION_3, string.Empty);
			strDic.Add(KEY_OPTION_3, strValue);
			obj.GetFieldUnescape(ref strCol[27], KEY_OPTION_3, string.Empty);
			// The third option group fills slot 2, the last slot of each length-3 array.
			obj.GetField(ref _Option[2], KEY_OPTION_3, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_OPTION_TYPE_3, string.Empty);
			strDic.Add(KEY_OPTION_TYPE_3, strValue);
			obj.GetFieldUnescape(ref strCol[28], KEY_OPTION_TYPE_3, string.Empty);
			obj.GetField(ref _OptionType[2], KEY_OPTION_TYPE_3, null);
			strValue = string.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_OPTION_PARAM_3, string.Empty);
			strDic.Add(KEY_OPTION_PARAM_3, strValue);
			obj.GetFieldUnescape(ref strCol[29], KEY_OPTION_PARAM_3, string.Empty);
			// The last column fills strCol[29], the final slot, so all thirty slots have been
			// written by this point.
			obj.GetField(ref _OptionParam[2], KEY_OPTION_PARAM_3, null);
		}
		
		/// <summary>
		/// Returns the raw text of a column by its KEY_ name. Load must have run first, because
		/// strDic is null before that.
		/// </summary>
		public string GetValue(string key)
		{
			string val = string.Empty;
			
			// For a key that is not present, TryGetValue sets val to null, so an unknown key
			// returns null, not the empty string it was set to above.
			strDic.TryGetValue(key, out val);
			
			return val;
		}
	}
}
