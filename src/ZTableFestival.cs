/*
 * Loads the festival table: LoadTable parses a JSON string through LoadFromStr, requires the root
 * to be an array, and turns each element into an Entry whose Load reads every column by its KEY_
 * string. Each Entry keeps each column in three forms: a typed field behind a read-only property,
 * a raw string in strCol at the slot given by the _ID enum, and a raw string in strDic keyed by
 * the KEY_ name. The table holds entries both in file order in a list and by Id in a dictionary,
 * and each LoadTable call rebuilds both from scratch. Lookups by Id and by key return null when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

[System.Serializable]
public class ZTableFestival : ZTableInterface
{
    /// <summary>
    /// Name handed out by GetInstanceFile as this table's data file; it is the only value that
    /// method returns.
    /// </summary>
    private const string TAB_FILE_DATA = "festival";
	

	#region implement interface

	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	#endregion

	/// <summary>
	/// Rows in the order they appear in the JSON array. Rows with a repeated Id all stay here, even
	/// though only the last one is reachable by Id.
	/// </summary>
	System.Collections.Generic.List<Entry> _entries = new System.Collections.Generic.List<Entry>();
	/// <summary>
	/// Index from Id to row, filled alongside _entries. A later row with the same Id replaces the
	/// earlier one here, because LoadTable assigns with the indexer instead of Add.
	/// </summary>
	System.Collections.Generic.Dictionary<string, Entry> _entryByID = new System.Collections.Generic.Dictionary<string, Entry> ();
	
	/// <summary>
	/// Hands out the live list, not a copy, so callers see it cleared and refilled by the next
	/// LoadTable, and any change they make to it affects the table.
	/// </summary>
	public List<Entry> entries{ get { return _entries; } }
	
	/// <summary>
	/// Returns the row whose Id equals id under the dictionary's default ordinal, case-sensitive
	/// string comparison, or null when there is none; a null id makes the dictionary throw
	/// ArgumentNullException.
	/// </summary>
	public Entry GetEntryByID(string id)
	{
		Entry ret = null;
		if (_entryByID.TryGetValue(id, out ret))
		{
			return ret;
		}
		return null;
	}
	
	/// <summary>
	/// Replaces the whole table with the rows in content. Both collections are cleared first, so a
	/// parse failure leaves the table empty rather than keeping the previous rows, and a non-array
	/// root throws only after the clear. Example: a two-element array whose rows both carry id "a"
	/// gives two list entries but one dictionary entry, pointing at the second row.
	/// </summary>
	public void LoadTable(string content)
	{
		_entries.Clear();
		_entryByID.Clear();
		JSONObject jsonRoot = LoadFromStr(content);
		// A null root comes back from LoadFromStr, for instance after it caught and logged an
		// exception, and is treated as an empty table rather than an error.
		if( null != jsonRoot )
		{
			// Rows must come as a top-level array; an object or scalar root is rejected with its
			// type in the exception message.
			if( jsonRoot.type != JSONObject.Type.ARRAY )
			{
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonRoot.type);
			}
			
			// A fresh Entry for each element means no typed values carry over from the previous
			// row.
			for (int i = 0; i < jsonRoot.Count; i++ )
			{
				Entry entry = new Entry();
				entry.Load(jsonRoot[i]);
				// Indexer assignment, not Add, so a duplicate Id overwrites the earlier row
				// instead of throwing; the list still gets both rows.
				_entryByID[entry.Id] = entry;
				_entries.Add(entry);
			}
		}
	}
	
	/// <summary>
	/// Wraps JSONObject.Create so that any exception it throws is logged and turned into a null
	/// return, which LoadTable reads as no data.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr)
	{
		try
		{
			JSONObject jsonObj = JSONObject.Create(jsonStr);
			return jsonObj;
		}
		catch (System.Exception e)
		{
			// Only the exception message is logged, not the stack trace or the input text.
			Debug.LogError(e.Message);
		}
		return null;
	}

	
	/// <summary>
	/// Column slots for Entry.strCol. INVLAID_INDEX is -1, so ID_ID lands on 0 and each later
	/// member counts up by one; MAX_RECORD therefore equals the column count, 36, and sizes strCol.
	/// The members must stay in the same order as the KEY_ constants that Load pairs them with, and
	/// a new column needs a member placed before MAX_RECORD.
	/// </summary>
	public enum _ID : int
	{
		INVLAID_INDEX = -1,
		ID_ID,
		ID_NAME,
		ID_TITLE,
		ID_DESC,
		ID_LEVEL,
		ID_START_YEAR,
		ID_START_MONTH,
		ID_START_DAY,
		ID_END_YEAR,
		ID_END_MONTH,
		ID_END_DAY,
		ID_FESTIVAL_UI,
		ID_FESTIVAL_ICON,
		ID_PRE_NOTICE_RES,
		ID_PRE_NOTICE_DESC,
		ID_PRE_NOTICE_ICON,
		ID_PRE_NOTICE_HOURS,
		ID_M3_ELEMENT_1,
		ID_M3_ELEMENT_2,
		ID_M3_ELEMENT_3,
		ID_M3_ELEMENT_4,
		ID_M3_ELEMENT_5,
		ID_M3_ELEMENT_6,
		ID_FESTIVAL_ROOM_ID,
		ID_ROOM_BUTTON_NAME,
				ID_ROOM_UNLOCK_ANIMATION,
		ID_CURRENCY_ID,
		ID_M3_CUR_MAIN,
		ID_M3_CUR_MAIN_PCT,
		ID_M3_CUR_WEEKLY_CH,
		ID_M3_CUR_WEEKLY_CH_PCT,
		ID_SALE_PACKAGE_ID,
		ID_NOTIFICATION_TITLE_IOS,
		ID_NOTIFICATION_TITLE_ANDROID,
		ID_NOTIFICATION_IOS,
		ID_NOTIFICATION_ANDROID,
		MAX_RECORD
	};

		/// <summary>
		/// JSON field names, one per _ID member from ID_ID to ID_NOTIFICATION_ANDROID. Load reads
		/// each key from the row, and GetValue looks up raw text by these same strings.
		/// </summary>
		public static readonly string KEY_ID = "id";
		public static readonly string KEY_NAME = "name";
		public static readonly string KEY_TITLE = "title";
		public static readonly string KEY_DESC = "desc";
		public static readonly string KEY_LEVEL = "level";
		public static readonly string KEY_START_YEAR = "start_year";
		public static readonly string KEY_START_MONTH = "start_month";
		public static readonly string KEY_START_DAY = "start_day";
		public static readonly string KEY_END_YEAR = "end_year";
		public static readonly string KEY_END_MONTH = "end_month";
		public static readonly string KEY_END_DAY = "end_day";
		public static readonly string KEY_FESTIVAL_UI = "festival_ui";
		public static readonly string KEY_FESTIVAL_ICON = "festival_icon";
		public static readonly string KEY_PRE_NOTICE_RES = "pre_notice_res";
		public static readonly string KEY_PRE_NOTICE_DESC = "pre_notice_desc";
		public static readonly string KEY_PRE_NOTICE_ICON = "pre_notice_icon";
		public static readonly string KEY_PRE_NOTICE_HOURS = "pre_notice_hours";
		public static readonly string KEY_M3_ELEMENT_1 = "m3_element_1";
		public static readonly string KEY_M3_ELEMENT_2 = "m3_element_2";
		public static readonly string KEY_M3_ELEMENT_3 = "m3_element_3";
		public static readonly string KEY_M3_ELEMENT_4 = "m3_element_4";
		public static readonly string KEY_M3_ELEMENT_5 = "m3_element_5";
		public static readonly string KEY_M3_ELEMENT_6 = "m3_element_6";
		public static readonly string KEY_FESTIVAL_ROOM_ID = "festival_room_id";
		public static readonly string KEY_ROOM_BUTTON_NAME = "room_button_name";
		public static readonly string KEY_ROOM_UNLOCK_ANIMATION = "room_unlock_animation";
		public static readonly string KEY_CURRENCY_ID = "currency_id";
		public static readonly string KEY_M3_CUR_MAIN = "m3_cur_main";
		public static readonly string KEY_M3_CUR_MAIN_PCT = "m3_cur_main_pct";
		public static readonly string KEY_M3_CUR_WEEKLY_CH = "m3_cur_weekly_ch";
		public static readonly string KEY_M3_CUR_WEEKLY_CH_PCT = "m3_cur_weekly_ch_pct";
		public static readonly string KEY_SALE_PACKAGE_ID = "sale_package_id";
		public static readonly string KEY_NOTIFICATION_TITLE_IOS = "notification_title_ios";
		public static readonly string KEY_NOTIFICATION_TITLE_ANDROID = "notification_title_android";
		public static readonly string KEY_NOTIFICATION_IOS = "notification_ios";
		public static readonly string KEY_NOTIFICATION_ANDROID = "notification_android";

	/// <summary>
	/// One row of the table. Values are set only by Load and exposed through getter-only
	/// properties, except strCol, which is a public array that callers can also write into.
	/// </summary>
	public class Entry
	{
		private string _Id;
		public string Id
		{ 
			get { return _Id; }
		}
		private string _Name;
		public string Name
		{ 
			get { return _Name; }
		}
		private string _Title;
		public string Title
		{ 
			get { return _Title; }
		}
		private string _Desc;
		public string Desc
		{ 
			get { return _Desc; }
		}
		private int _Level;
		public int Level
		{ 
			get { return _Level; }
		}
		private int _StartYear;
		public int StartYear
		{ 
			get { return _StartYear; }
		}
		private int _StartMonth;
		public int StartMonth
		{ 
			get { return _StartMonth; }
		}
		private int _StartDay;
		public int StartDay
		{ 
			get { return _StartDay; }
		}
		private int _EndYear;
		public int EndYear
		{ 
			get { return _EndYear; }
		}
		private int _EndMonth;
		public int EndMonth
		{ 
			get { return _EndMonth; }
		}
		private int _EndDay;
		public int EndDay
		{ 
			get { return _EndDay; }
		}
		private string _FestivalUi;
		public string FestivalUi
		{ 
			get { return _FestivalUi; }
		}
		private string _FestivalIcon;
		public string FestivalIcon
		{ 
			get { return _FestivalIcon; }
		}
		private string _PreNoticeRes;
		public string PreNoticeRes
		{ 
			get { return _PreNoticeRes; }
		}
		private string _PreNoticeDesc;
		public string PreNoticeDesc
		{ 
			get { return _PreNoticeDesc; }
		}
		private string _PreNoticeIcon;
		public string PreNoticeIcon
		{ 
			get { return _PreNoticeIcon; }
		}
		private int _PreNoticeHours;
		public int PreNoticeHours
		{ 
			get { return _PreNoticeHours; }
		}
		/// <summary>
		/// Bound for GetM3ElementByIndex. It must match the length of _M3Element and the six
		/// m3_element keys that Load reads into slots 0 to 5.
		/// </summary>
		public readonly int _M3ElementCount = 6;
		private string[] _M3Element = new string[6];
		/// <summary>
		/// Maps a zero-based index onto the m3_element columns: idx 0 gives m3_element_1 and idx 5
		/// gives m3_element_6, while -1 or 6 return string.Empty instead of throwing
		/// IndexOutOfRangeException.
		/// </summary>
		public string GetM3ElementByIndex(int idx)
		{
			if (idx >= 0 && idx < _M3ElementCount)
				return	_M3Element[idx];
			return string.Empty;
		}
		private int _FestivalRoomId;
		public int FestivalRoomId
		{ 
			get { return _FestivalRoomId; }
		}
		private string _RoomButtonName;
		public string RoomButtonName
		{ 
			get { return _RoomButtonName; }
		}
				private string _RoomUnlockAnimation;
		public string RoomUnlockAnimation
		{ 
			get { return _RoomUnlockAnimation; }
		}
		private int _CurrencyId;
		public int CurrencyId
		{ 
			get { return _CurrencyId; }
		}
		private int _M3CurMain;
		public int M3CurMain
		{ 
			get { return _M3CurMain; }
		}
		private int _M3CurMainPct;
		public int M3CurMainPct
		{ 
			get { return _M3CurMainPct; }
		}
		private int _M3CurWeeklyCh;
		public int M3CurWeeklyCh
		{ 
			get { return _M3CurWeeklyCh; }
		}
		private int _M3CurWeeklyChPct;
		public int M3CurWeeklyChPct
		{ 
			get { return _M3CurWeeklyChPct; }
		}
		private int _SalePackageId;
		public int SalePackageId
		{ 
			get { return _SalePackageId; }
		}
		private string _NotificationTitleIos;
		public string NotificationTitleIos
		{ 
			get { return _NotificationTitleIos; }
		}
		private string _NotificationTitleAndroid;
		public string NotificationTitleAndroid
		{ 
			get { return _NotificationTitleAndroid; }
		}
		private string _NotificationIos;
		public string NotificationIos
		{ 
			get { return _NotificationIos; }
		}
		private string _NotificationAndroid;
		public string NotificationAndroid
		{ 
			get { return _NotificationAndroid; }
		}
				/// <summary>
				/// Raw string for every column, indexed by (int)_ID and rebuilt with MAX_RECORD
				/// empty strings at the start of each Load. For example, strCol[(int)_ID.ID_LEVEL],
				/// slot 4, holds the level as text even though Level is an int.
				/// </summary>
				public string[] strCol;
				/// <summary>
				/// Raw string for each column keyed by its KEY_ name, read by GetValue. Load
				/// creates it, so it stays null until Load has run.
				/// </summary>
				Dictionary<string, string> strDic;

		/// <summary>
		/// Reads one JSON object into this row. Each column is read three times from obj: into str,
		/// which goes into strDic, into its strCol slot, and into the typed field or _M3Element
		/// slot. String columns use GetFieldUnescape with string.Empty as the fallback; int columns
		/// and the m3_element slots use GetField with a null FieldNotFound callback.
		/// </summary>
		public void Load(JSONObject obj)
		{
				// Every slot starts as string.Empty, so strCol holds no nulls from its own
				// allocation before its column is read.
				strCol = new string[(int)_ID.MAX_RECORD];
			for (int i = 0; i < (int)_ID.MAX_RECORD; ++i)
			{
				strCol[i] = String.Empty;
			}
			// Created fresh on each call because strDic.Add throws on a repeated key; each KEY_ is
			// added exactly once per Load, so calling Load again on the same Entry does not
			// collide with the previous row's keys.
			strDic = new Dictionary<string, string>();

			string str = string.Empty;
			
			// str is reset to string.Empty before each key, and again at the end of every column's
			// last statement, so the ref passed for each column starts empty rather than holding
			// the previous column's text.
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_ID, string.Empty);
			strDic.Add(KEY_ID, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID, string.Empty);
							obj.GetFieldUnescape(ref _Id, KEY_ID, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_NAME, string.Empty);
			strDic.Add(KEY_NAME, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME], KEY_NAME, string.Empty);
							obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_TITLE, string.Empty);
			strDic.Add(KEY_TITLE, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_TITLE], KEY_TITLE, string.Empty);
							obj.GetFieldUnescape(ref _Title, KEY_TITLE, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_DESC, string.Empty);
			strDic.Add(KEY_DESC, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DESC], KEY_DESC, string.Empty);
							obj.GetFieldUnescape(ref _Desc, KEY_DESC, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_LEVEL, string.Empty);
			strDic.Add(KEY_LEVEL, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LEVEL], KEY_LEVEL, string.Empty);
									// Level is the first int column. Its text still goes into
									// strDic and strCol, so GetValue(KEY_LEVEL) and strCol[4] keep
									// the text while Level holds the number read by GetField.
									obj.GetField(ref _Level, KEY_LEVEL, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_START_YEAR, string.Empty);
			strDic.Add(KEY_START_YEAR, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_START_YEAR], KEY_START_YEAR, string.Empty);
									obj.GetField(ref _StartYear, KEY_START_YEAR, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_START_MONTH, string.Empty);
			strDic.Add(KEY_START_MONTH, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_START_MONTH], KEY_START_MONTH, string.Empty);
									obj.GetField(ref _StartMonth, KEY_START_MONTH, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_START_DAY, string.Empty);
			strDic.Add(KEY_START_DAY, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_START_DAY], KEY_START_DAY, string.Empty);
									obj.GetField(ref _StartDay, KEY_START_DAY, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_END_YEAR, string.Empty);
			strDic.Add(KEY_END_YEAR, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_END_YEAR], KEY_END_YEAR, string.Empty);
									obj.GetField(ref _EndYear, KEY_END_YEAR, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_END_MONTH, string.Empty);
			strDic.Add(KEY_END_MONTH, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_END_MONTH], KEY_END_MONTH, string.Empty);
									obj.GetField(ref _EndMonth, KEY_END_MONTH, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_END_DAY, string.Empty);
			strDic.Add(KEY_END_DAY, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_END_DAY], KEY_END_DAY, string.Empty);
									obj.GetField(ref _EndDay, KEY_END_DAY, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_FESTIVAL_UI, string.Empty);
			strDic.Add(KEY_FESTIVAL_UI, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_FESTIVAL_UI], KEY_FESTIVAL_UI, string.Empty);
							obj.GetFieldUnescape(ref _FestivalUi, KEY_FESTIVAL_UI, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_FESTIVAL_ICON, string.Empty);
			strDic.Add(KEY_FESTIVAL_ICON, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_FESTIVAL_ICON], KEY_FESTIVAL_ICON, string.Empty);
							obj.GetFieldUnescape(ref _FestivalIcon, KEY_FESTIVAL_ICON, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_PRE_NOTICE_RES, string.Empty);
			strDic.Add(KEY_PRE_NOTICE_RES, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_PRE_NOTICE_RES], KEY_PRE_NOTICE_RES, string.Empty);
							obj.GetFieldUnescape(ref _PreNoticeRes, KEY_PRE_NOTICE_RES, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_PRE_NOTICE_DESC, string.Empty);
			strDic.Add(KEY_PRE_NOTICE_DESC, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_PRE_NOTICE_DESC], KEY_PRE_NOTICE_DESC, string.Empty);
							obj.GetFieldUnescape(ref _PreNoticeDesc, KEY_PRE_NOTICE_DESC, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_PRE_NOTICE_ICON, string.Empty);
			strDic.Add(KEY_PRE_NOTICE_ICON, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_PRE_NOTICE_ICON], KEY_PRE_NOTICE_ICON, string.Empty);
							obj.GetFieldUnescape(ref _PreNoticeIcon, KEY_PRE_NOTICE_ICON, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_PRE_NOTICE_HOURS, string.Empty);
			strDic.Add(KEY_PRE_NOTICE_HOURS, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_PRE_NOTICE_HOURS], KEY_PRE_NOTICE_HOURS, string.Empty);
									obj.GetField(ref _PreNoticeHours, KEY_PRE_NOTICE_HOURS, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_M3_ELEMENT_1, string.Empty);
			strDic.Add(KEY_M3_ELEMENT_1, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_ELEMENT_1], KEY_M3_ELEMENT_1, string.Empty);
									// The m3_element columns fill _M3Element slots 0 to 5 in key
									// order through GetField, while their strDic and strCol copies
									// still go through GetFieldUnescape like the other columns.
									obj.GetField(ref _M3Element[0], KEY_M3_ELEMENT_1, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_M3_ELEMENT_2, string.Empty);
			strDic.Add(KEY_M3_ELEMENT_2, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_ELEMENT_2], KEY_M3_ELEMENT_2, string.Empty);
									obj.GetField(ref _M3Element[1], KEY_M3_ELEMENT_2, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_M3_ELEMENT_3, string.Empty);
			strDic.Add(KEY_M3_ELEMENT_3, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_ELEMENT_3], KEY_M3_ELEMENT_3, string.Empty);
									obj.GetField(ref _M3Element[2], KEY_M3_ELEMENT_3, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_M3_ELEMENT_4, string.Empty);
			strDic.Add(KEY_M3_ELEMENT_4, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_ELEMENT_4], KEY_M3_ELEMENT_4, string.Empty);
									obj.GetField(ref _M3Element[3], KEY_M3_ELEMENT_4, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_M3_ELEMENT_5, string.Empty);
			strDic.Add(KEY_M3_ELEMENT_5, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_ELEMENT_5], KEY_M3_ELEMENT_5, string.Empty);
									obj.GetField(ref _M3Element[4], KEY_M3_ELEMENT_5, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_M3_ELEMENT_6, string.Empty);
			strDic.Add(KEY_M3_ELEMENT_6, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_ELEMENT_6], KEY_M3_ELEMENT_6, string.Empty);
									obj.GetField(ref _M3Element[5], KEY_M3_ELEMENT_6, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_FESTIVAL_ROOM_ID, string.Empty);
			strDic.Add(KEY_FESTIVAL_ROOM_ID, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_FESTIVAL_ROOM_ID], KEY_FESTIVAL_ROOM_ID, string.Empty);
									// Room id, currency, the four m3_cur values and the sale
									// package id are int columns read the same way as Level, each
									// keeping its text copy alongside the number.
									obj.GetField(ref _FestivalRoomId, KEY_FESTIVAL_ROOM_ID, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_ROOM_BUTTON_NAME, string.Empty);
			strDic.Add(KEY_ROOM_BUTTON_NAME, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ROOM_BUTTON_NAME], KEY_ROOM_BUTTON_NAME, string.Empty);
							obj.GetFieldUnescape(ref _RoomButtonName, KEY_ROOM_BUTTON_NAME, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_ROOM_UNLOCK_ANIMATION, string.Empty);
			strDic.Add(KEY_ROOM_UNLOCK_ANIMATION, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ROOM_UNLOCK_ANIMATION], KEY_ROOM_UNLOCK_ANIMATION, string.Empty);
							obj.GetFieldUnescape(ref _RoomUnlockAnimation, KEY_ROOM_UNLOCK_ANIMATION, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_CURRENCY_ID, string.Empty);
			strDic.Add(KEY_CURRENCY_ID, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CURRENCY_ID], KEY_CURRENCY_ID, string.Empty);
									obj.GetField(ref _CurrencyId, KEY_CURRENCY_ID, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_M3_CUR_MAIN, string.Empty);
			strDic.Add(KEY_M3_CUR_MAIN, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_CUR_MAIN], KEY_M3_CUR_MAIN, string.Empty);
									obj.GetField(ref _M3CurMain, KEY_M3_CUR_MAIN, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_M3_CUR_MAIN_PCT, string.Empty);
			strDic.Add(KEY_M3_CUR_MAIN_PCT, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_CUR_MAIN_PCT], KEY_M3_CUR_MAIN_PCT, string.Empty);
									obj.GetField(ref _M3CurMainPct, KEY_M3_CUR_MAIN_PCT, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_M3_CUR_WEEKLY_CH, string.Empty);
			strDic.Add(KEY_M3_CUR_WEEKLY_CH, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_CUR_WEEKLY_CH], KEY_M3_CUR_WEEKLY_CH, string.Empty);
									obj.GetField(ref _M3CurWeeklyCh, KEY_M3_CUR_WEEKLY_CH, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_M3_CUR_WEEKLY_CH_PCT, string.Empty);
			strDic.Add(KEY_M3_CUR_WEEKLY_CH_PCT, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_CUR_WEEKLY_CH_PCT], KEY_M3_CUR_WEEKLY_CH_PCT, string.Empty);
									obj.GetField(ref _M3CurWeeklyChPct, KEY_M3_CUR_WEEKLY_CH_PCT, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_SALE_PACKAGE_ID, string.Empty);
			strDic.Add(KEY_SALE_PACKAGE_ID, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_SALE_PACKAGE_ID], KEY_SALE_PACKAGE_ID, string.Empty);
									obj.GetField(ref _SalePackageId, KEY_SALE_PACKAGE_ID, (JSONObject.FieldNotFound)null);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_NOTIFICATION_TITLE_IOS, string.Empty);
			strDic.Add(KEY_NOTIFICATION_TITLE_IOS, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NOTIFICATION_TITLE_IOS], KEY_NOTIFICATION_TITLE_IOS, string.Empty);
							// The four notification strings close the row; ID_NOTIFICATION_ANDROID
							// is the last _ID slot before MAX_RECORD, so every strCol slot has
							// been written once Load returns.
							obj.GetFieldUnescape(ref _NotificationTitleIos, KEY_NOTIFICATION_TITLE_IOS, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_NOTIFICATION_TITLE_ANDROID, string.Empty);
			strDic.Add(KEY_NOTIFICATION_TITLE_ANDROID, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NOTIFICATION_TITLE_ANDROID], KEY_NOTIFICATION_TITLE_ANDROID, string.Empty);
							obj.GetFieldUnescape(ref _NotificationTitleAndroid, KEY_NOTIFICATION_TITLE_ANDROID, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_NOTIFICATION_IOS, string.Empty);
			strDic.Add(KEY_NOTIFICATION_IOS, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NOTIFICATION_IOS], KEY_NOTIFICATION_IOS, string.Empty);
							obj.GetFieldUnescape(ref _NotificationIos, KEY_NOTIFICATION_IOS, string.Empty);			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_NOTIFICATION_ANDROID, string.Empty);
			strDic.Add(KEY_NOTIFICATION_ANDROID, str);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NOTIFICATION_ANDROID], KEY_NOTIFICATION_ANDROID, string.Empty);
							obj.GetFieldUnescape(ref _NotificationAndroid, KEY_NOTIFICATION_ANDROID, string.Empty);		}

				/// <summary>
				/// Returns the raw text stored for a KEY_ name during Load. An unknown key yields
				/// null, because TryGetValue resets value to its default on a miss despite the
				/// string.Empty start. A null key throws ArgumentNullException, and Load must run
				/// first because strDic is created there.
				/// </summary>
				public string GetValue(string key)
		{
			string value = string.Empty;
			strDic.TryGetValue(key, out value);
			return value;
		}

	}

}
