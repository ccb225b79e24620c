/*
 * Turns a JSON array of house records into an in-memory table of Entry objects, each found either
 * in array order or by its integer id. LoadTable is the entry point. It empties both collections,
 * parses the text through LoadFromStr, and then builds one Entry per array element. Entry.Load
 * copies every column into three places: a typed field, the strCol slot chosen by _ID, and the
 * strDic map keyed by the KEY_ constants. The list and the id map are filled side by side and
 * share the same Entry objects. Room columns are kept as ten ints reached through GetRoomByIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ZTableHouse : ZTableInterface
{
	/// <summary>
	/// These are the column names inside each JSON object. Load uses them both to read fields and
	/// as strDic keys, so GetValue answers only for these exact strings.
	/// </summary>
	public static readonly string KEY_ID                  = "id";
	public static readonly string KEY_NAME                = "name";
	public static readonly string KEY_ORDER               = "order";
	public static readonly string KEY_BACKGROUND          = "background";
	public static readonly string KEY_ICON                = "icon";
	public static readonly string KEY_TITLE               = "title";
	public static readonly string KEY_DESC                = "desc";
	public static readonly string KEY_LOCKED_DESC         = "locked_desc";
	public static readonly string KEY_AVATAR              = "avatar";
	/// <summary>
	/// room_1 through room_10 fill _Room[0] through _Room[9] in Entry.Load, each one index below
	/// the number in its key.
	/// </summary>
	public static readonly string KEY_ROOM_1              = "room_1";
	public static readonly string KEY_ROOM_2              = "room_2";
	public static readonly string KEY_ROOM_3              = "room_3";
	public static readonly string KEY_ROOM_4              = "room_4";
	public static readonly string KEY_ROOM_5              = "room_5";
	public static readonly string KEY_ROOM_6              = "room_6";
	public static readonly string KEY_ROOM_7              = "room_7";
	public static readonly string KEY_ROOM_8              = "room_8";
	public static readonly string KEY_ROOM_9              = "room_9";
	public static readonly string KEY_ROOM_10             = "room_10";

	/// <summary>
	/// Each value is the strCol slot that column's raw text lands in, and MAX_RECORD (19) is the
	/// array length: 9 single columns plus 10 room columns. A new column needs a KEY_ constant, an
	/// enum value placed before MAX_RECORD with MAX_RECORD raised, and a block in Load.
	/// </summary>
	public enum _ID {
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_NAME = 1,
		ID_ORDER = 2,
		ID_BACKGROUND = 3,
		ID_ICON = 4,
		ID_TITLE = 5,
		ID_DESC = 6,
		ID_LOCKED_DESC = 7,
		ID_AVATAR = 8,
		ID_ROOM_1 = 9,
		ID_ROOM_2 = 10,
		ID_ROOM_3 = 11,
		ID_ROOM_4 = 12,
		ID_ROOM_5 = 13,
		ID_ROOM_6 = 14,
		ID_ROOM_7 = 15,
		ID_ROOM_8 = 16,
		ID_ROOM_9 = 17,
		ID_ROOM_10 = 18,
		MAX_RECORD = 19
    }

    /// <summary>
    /// Table name handed out by GetInstanceFile.
    /// </summary>
    private const string TAB_FILE_DATA = "house";
    /// <summary>
    /// The same Entry objects live in both collections: _entries keeps JSON array order, and
    /// _entryByID indexes them by Id.
    /// </summary>
    private List<Entry> _entries = new List<Entry>();
    Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

    public ZTableHouse() {}

    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    /// <summary>
    /// Returns the field itself rather than a copy, so rows added or removed through it are not
    /// reflected in _entryByID.
    /// </summary>
    public List<Entry> entries { 
        get { 
            return _entries; 
        }
    }

    /// <summary>
    /// Returns null for any id absent from the last load, including before LoadTable has run.
    /// </summary>
    public Entry GetEntryByID( int id )
    {
        Entry entry = null;
        if(_entryByID.TryGetValue(id, out entry))
        {
            return entry;
        }

        return null;
    }

    /// <summary>
    /// Old data is cleared before parsing, so a parse failure leaves the table empty rather than
    /// keeping the previous rows.
    /// </summary>
    public void LoadTable(string content)
    {
        _entries.Clear ();
        _entryByID.Clear();

        JSONObject jsonObj = LoadFromStr(content);
        // A null result means LoadFromStr caught and logged an exception. The method then returns
        // without throwing and with no rows.
        if(jsonObj != null)
        {
            // Only a top-level array is accepted. Any other JSON type throws through
            // ZTableException.ErrorReader, with the type in the message.
            if (jsonObj.type != JSONObject.Type.ARRAY)
            {
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}",jsonObj.type);
            }
            else
            {
                for (int i = 0; i < jsonObj.Count; i++ )
                {
                    ZTableHouse.Entry entry = new ZTableHouse.Entry();
                    entry.Load((JSONObject)jsonObj[i]);
                    // Dictionary.Add throws ArgumentException on a repeated Id. Because it runs
                    // before _entries.Add, the duplicate row ends up in neither collection, rows
                    // read before it stay loaded, and later rows are not read.
                    _entryByID.Add(entry.Id,entry);
                    _entries.Add(entry);
                }
            }
        }
    }

    /// <summary>
    /// Any exception from JSONObject.Create is reduced to a Debug.LogError of its message and a
    /// null return instead of propagating.
    /// </summary>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            JSONObject json = JSONObject.Create(jsonStr);
            return json;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return null;
        }
    }

    /// <summary>
    /// One row of the house table. Load must run before GetValue, because strDic is only created
    /// there.
    /// </summary>
    public class Entry
    {
        /// <summary>
        /// Raw text of every column, indexed by the _ID values. Load sizes it to MAX_RECORD and
        /// presets every slot to string.Empty before reading.
        /// </summary>
        public string[] strCol;// table column str value
        /// <summary>
        /// Maps column name to raw text, filled by Load with one entry per KEY_ constant.
        /// </summary>
        Dictionary<string, string> strDic;

        private int _Id;
        private string _Name;
        private int _Order;
        private string _Background;
        private string _Icon;
        private string _Title;
        private string _Desc;
        private string _LockedDesc;
        private string _Avatar;
        /// <summary>
        /// Must equal the length of _Room, because GetRoomByIndex uses it as the exclusive upper
        /// bound.
        /// </summary>
        public readonly int _RoomCount = 10;
        private int[] _Room = new int[10];

        public Entry() {}

        public int Id  {
            get { return _Id; }
        }

        public string Name  {
            get { return _Name; }
        }

        public int Order  {
            get { return _Order; }
        }

        public string Background  {
            get { return _Background; }
        }

        public string Icon  {
            get { return _Icon; }
        }

        public string Title  {
            get { return _Title; }
        }

        public string Desc  {
            get { return _Desc; }
        }

        public string LockedDesc  {
            get { return _LockedDesc; }
        }

        public string Avatar  {
            get { return _Avatar; }
        }

        /// <summary>
        /// The index is zero-based: idx 0 gives the room_1 value and idx 9 the room_10 value. idx
        /// -1 or idx 10 returns -1 without touching the array.
        /// </summary>
        public int GetRoomByIndex(int idx)
        {
			if( idx < 0 ||  idx >= _RoomCount)
			{
				return -1;
			}

			return _Room[idx];
        }

        /// <summary>
        /// Each column is read three times with the same key: into strID for strDic, into its
        /// strCol slot, and into the typed field. Int fields use GetField and text fields use
        /// GetFieldUnescape. Each call builds a new strCol and strDic, so calling Load again does
        /// not collide with keys added earlier.
        /// </summary>
        public void Load(JSONObject obj)
        {
            strCol = new string[(int)_ID.MAX_RECORD];
            for (int i = 0; i < (int)_ID.MAX_RECORD; i++)
            {
                strCol[i] = string.Empty;
            }
            strDic = new Dictionary<string, string>();

             string strID = String.Empty;
    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ID);
            strDic.Add(KEY_ID,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID],KEY_ID);
            obj.GetField(ref _Id, KEY_ID);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_NAME);
            strDic.Add(KEY_NAME,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME],KEY_NAME);
            obj.GetFieldUnescape(ref _Name,KEY_NAME);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ORDER);
            strDic.Add(KEY_ORDER,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ORDER],KEY_ORDER);
            obj.GetField(ref _Order, KEY_ORDER);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_BACKGROUND);
            strDic.Add(KEY_BACKGROUND,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_BACKGROUND],KEY_BACKGROUND);
            obj.GetFieldUnescape(ref _Background,KEY_BACKGROUND);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ICON);
            strDic.Add(KEY_ICON,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ICON],KEY_ICON);
            obj.GetFieldUnescape(ref _Icon,KEY_ICON);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_TITLE);
            strDic.Add(KEY_TITLE,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_TITLE],KEY_TITLE);
            obj.GetFieldUnescape(ref _Title,KEY_TITLE);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_DESC);
            strDic.Add(KEY_DESC,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DESC],KEY_DESC);
            obj.GetFieldUnescape(ref _Desc,KEY_DESC);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_LOCKED_DESC);
            strDic.Add(KEY_LOCKED_DESC,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LOCKED_DESC],KEY_LOCKED_DESC);
            obj.GetFieldUnescape(ref _LockedDesc,KEY_LOCKED_DESC);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_AVATAR);
            strDic.Add(KEY_AVATAR,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_AVATAR],KEY_AVATAR);
            obj.GetFieldUnescape(ref _Avatar,KEY_AVATAR);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ROOM_1);
            strDic.Add(KEY_ROOM_1,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ROOM_1],KEY_ROOM_1);
			// The room columns go into _Room by fixed position, 0 for room_1 up to 9 for room_10.
			obj.GetField(ref _Room[0], KEY_ROOM_1);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ROOM_2);
            strDic.Add(KEY_ROOM_2,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ROOM_2],KEY_ROOM_2);
			obj.GetField(ref _Room[1], KEY_ROOM_2);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ROOM_3);
            strDic.Add(KEY_ROOM_3,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ROOM_3],KEY_ROOM_3);
			obj.GetField(ref _Room[2], KEY_ROOM_3);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ROOM_4);
            strDic.Add(KEY_ROOM_4,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ROOM_4],KEY_ROOM_4);
			obj.GetField(ref _Room[3], KEY_ROOM_4);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ROOM_5);
            strDic.Add(KEY_ROOM_5,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ROOM_5],KEY_ROOM_5);
			obj.GetField(ref _Room[4], KEY_ROOM_5);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ROOM_6);
            strDic.Add(KEY_ROOM_6,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ROOM_6],KEY_ROOM_6);
			obj.GetField(ref _Room[5], KEY_ROOM_6);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ROOM_7);
            strDic.Add(KEY_ROOM_7,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ROOM_7],KEY_ROOM_7);
			obj.GetField(ref _Room[6], KEY_ROOM_7);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ROOM_8);
            strDic.Add(KEY_ROOM_8,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ROOM_8],KEY_ROOM_8);
			obj.GetField(ref _Room[7], KEY_ROOM_8);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ROOM_9);
            strDic.Add(KEY_ROOM_9,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ROOM_9],KEY_ROOM_9);
			obj.GetField(ref _Room[8], KEY_ROOM_9);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ROOM_10);
            strDic.Add(KEY_ROOM_10,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ROOM_10],KEY_ROOM_10);
			obj.GetField(ref _Room[9], KEY_ROOM_10);
        }

        /// <summary>
        /// 获取表格中指定列的值。
        /// </summary>
        /// <param name="key">指定列名</param>
        /// <returns>返回列的值。</returns>
        public string GetValue(string key)
        {
            // When the key is missing, TryGetValue overwrites result with null, so an unknown
            // column name yields null, not this string.Empty.
            string result = string.Empty;
            strDic.TryGetValue(key,out result);
            return result;
        }
    }
}
