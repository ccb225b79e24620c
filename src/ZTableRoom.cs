/*
 * Builds an in-memory table of room rows from a JSON array, offered in array order through entries
 * and by integer id through GetEntryByID. LoadTable clears both collections, parses the text via
 * LoadFromStr, and creates one Entry per array element. Entry.Load then copies every column into a
 * typed field, a strCol slot chosen by _ID, and the strDic map keyed by the KEY_ constants.
 * Besides text and numbers, each row holds three next-room ints and five icon strings kept in an
 * array read through GetIconByIndex. The list and the id map are filled together and share the
 * same Entry objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ZTableRoom : ZTableInterface
{
	/// <summary>
	/// These are the keys of each JSON row object. Load reads with them and also stores them as
	/// strDic keys, so GetValue matches only these exact strings.
	/// </summary>
	public static readonly string KEY_ID                  = "id";
	public static readonly string KEY_NAME                = "name";
	public static readonly string KEY_ORDER               = "order";
	public static readonly string KEY_TYPE                = "type";
	public static readonly string KEY_TITLE               = "title";
	public static readonly string KEY_DESC                = "desc";
	public static readonly string KEY_NEXT_ROOM           = "next_room";
	public static readonly string KEY_BEAUTY_NEXT_ROOM    = "beauty_next_room";
	public static readonly string KEY_LEVEL_NEXT_ROOM     = "level_next_room";
	public static readonly string KEY_HIDE_LOCKED         = "hide_locked";
	public static readonly string KEY_ICON_LOCKED         = "icon_locked";
	public static readonly string KEY_ICON_FURNITURE_GROUP  = "icon_furniture_group";
	/// <summary>
	/// icon fills _Icon[0], and icon_1 to icon_4 fill _Icon[1] to _Icon[4], so for the numbered
	/// keys the suffix equals the array index.
	/// </summary>
	public static readonly string KEY_ICON                = "icon";
	public static readonly string KEY_ICON_1                = "icon_1";
	public static readonly string KEY_ICON_2                = "icon_2";
	public static readonly string KEY_ICON_3                = "icon_3";
	public static readonly string KEY_ICON_4                = "icon_4";
	public static readonly string KEY_BACKGROUND_UNLOCK   = "background_unlock";
	public static readonly string KEY_BACKGROUND_LOCKED   = "background_locked";
	public static readonly string KEY_BG_RES              = "bg_res";
	public static readonly string KEY_IN_DESIGN_FUR_GROUP  = "in_design_fur_group";

	/// <summary>
	/// Slot numbers in Entry.strCol, in the same order Load reads the columns. MAX_RECORD (21)
	/// sizes the array. Adding a column means a KEY_ constant, an enum value placed before
	/// MAX_RECORD with MAX_RECORD moved up, and a read block in Load.
	/// </summary>
	public enum _ID {
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_NAME = 1,
		ID_ORDER = 2,
		ID_TYPE = 3,
		ID_TITLE = 4,
		ID_DESC = 5,
		ID_NEXT_ROOM = 6,
		ID_BEAUTY_NEXT_ROOM = 7,
		ID_LEVEL_NEXT_ROOM = 8,
		ID_HIDE_LOCKED = 9,
		ID_ICON_LOCKED = 10,
		ID_ICON_FURNITURE_GROUP = 11,
		ID_ICON = 12,
		ID_ICON_1 = 13,
		ID_ICON_2 = 14,
		ID_ICON_3 = 15,
		ID_ICON_4 = 16,
		ID_BACKGROUND_UNLOCK = 17,
		ID_BACKGROUND_LOCKED = 18,
		ID_BG_RES = 19,
		ID_IN_DESIGN_FUR_GROUP = 20,
		MAX_RECORD = 21
    }

    /// <summary>
    /// Table name handed out by GetInstanceFile.
    /// </summary>
    private const string TAB_FILE_DATA = "room";
    /// <summary>
    /// Both collections hold the same Entry references: the list in JSON order, and the dictionary
    /// keyed by Id.
    /// </summary>
    private List<Entry> _entries = new List<Entry>();
    Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

    public ZTableRoom() {}

    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    /// <summary>
    /// The getter returns the field itself, so adding or removing through it bypasses _entryByID.
    /// </summary>
    public List<Entry> entries { 
        get { 
            return _entries; 
        }
    }

    /// <summary>
    /// Returns null for any id absent from the last load, including before any load has happened.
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
    /// Both collections are emptied first, so when parsing fails the table ends up empty instead of
    /// keeping earlier rows.
    /// </summary>
    public void LoadTable(string content)
    {
        _entries.Clear ();
        _entryByID.Clear();

        JSONObject jsonObj = LoadFromStr(content);
        // A null here comes from LoadFromStr after it has logged the exception. No error is thrown
        // in that case, and the table stays empty.
        if(jsonObj != null)
        {
            // A valid JSON document that is not an array, such as a single object, is rejected
            // through ZTableException.ErrorReader.
            if (jsonObj.type != JSONObject.Type.ARRAY)
            {
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}",jsonObj.type);
            }
            else
            {
                for (int i = 0; i < jsonObj.Count; i++ )
                {
                    ZTableRoom.Entry entry = new ZTableRoom.Entry();
                    entry.Load((JSONObject)jsonObj[i]);
                    // A repeated Id makes Dictionary.Add throw ArgumentException before
                    // _entries.Add runs. The rows read up to that point remain in both
                    // collections, and later rows are never loaded.
                    _entryByID.Add(entry.Id,entry);
                    _entries.Add(entry);
                }
            }
        }
    }

    /// <summary>
    /// Any exception from JSONObject.Create is logged by its message alone through Debug.LogError
    /// and turned into a null return.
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
    /// One room row. GetValue depends on strDic, which exists only after Load has run.
    /// </summary>
    public class Entry
    {
        /// <summary>
        /// Raw text per column at its _ID position. Load sizes the array to MAX_RECORD and presets
        /// every slot to string.Empty.
        /// </summary>
        public string[] strCol;// table column str value
        /// <summary>
        /// Maps column name to raw text, holding one entry per KEY_ constant after Load.
        /// </summary>
        Dictionary<string, string> strDic;

        private int _Id;
        private string _Name;
        private int _Order;
        private string _Type;
        private string _Title;
        private string _Desc;
        private int _NextRoom;
        private int _BeautyNextRoom;
        private int _LevelNextRoom;
        private int _HideLocked;
        private string _IconLocked;
        private int _IconFurnitureGroup;
        /// <summary>
        /// Must equal the length of _Icon, because GetIconByIndex uses it as the exclusive bound.
        /// </summary>
        public readonly int _IconCount = 5;
        private string[] _Icon = new string[5];
        private string _BackgroundUnlock;
        private string _BackgroundLocked;
        private string _BgRes;
        private int _InDesignFurGroup;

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

        public string Type  {
            get { return _Type; }
        }

        public string Title  {
            get { return _Title; }
        }

        public string Desc  {
            get { return _Desc; }
        }

        public int NextRoom  {
            get { return _NextRoom; }
        }

        public int BeautyNextRoom  {
            get { return _BeautyNextRoom; }
        }

        public int LevelNextRoom  {
            get { return _LevelNextRoom; }
        }

        public int HideLocked  {
            get { return _HideLocked; }
        }

        public string IconLocked  {
            get { return _IconLocked; }
        }

        public int IconFurnitureGroup  {
            get { return _IconFurnitureGroup; }
        }

        /// <summary>
        /// The index is zero-based: idx 0 is the icon column and idx 4 is icon_4. Any idx below 0
        /// or at least 5 returns string.Empty instead of indexing the array.
        /// </summary>
        public string GetIconByIndex(int idx)
        {
			if( idx < 0 ||  idx >= _IconCount)
			{
				return string.Empty;
			}

			return _Icon[idx];
        }

        public string BackgroundUnlock  {
            get { return _BackgroundUnlock; }
        }

        public string BackgroundLocked  {
            get { return _BackgroundLocked; }
        }

        public string BgRes  {
            get { return _BgRes; }
        }

        public int InDesignFurGroup  {
            get { return _InDesignFurGroup; }
        }

        /// <summary>
        /// Every column is fetched three times with the same key: into strID (which goes into
        /// strDic), into its strCol slot, and into the typed field. Int fields use GetField and
        /// text fields use GetFieldUnescape. A fresh strCol and strDic are made on each call, so
        /// repeated loads do not hit duplicate keys in the Add calls.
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
            obj.GetFieldUnescape(ref strID, KEY_TYPE);
            strDic.Add(KEY_TYPE,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_TYPE],KEY_TYPE);
            obj.GetFieldUnescape(ref _Type,KEY_TYPE);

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
            obj.GetFieldUnescape(ref strID, KEY_NEXT_ROOM);
            strDic.Add(KEY_NEXT_ROOM,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NEXT_ROOM],KEY_NEXT_ROOM);
            obj.GetField(ref _NextRoom, KEY_NEXT_ROOM);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_BEAUTY_NEXT_ROOM);
            strDic.Add(KEY_BEAUTY_NEXT_ROOM,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_BEAUTY_NEXT_ROOM],KEY_BEAUTY_NEXT_ROOM);
            obj.GetField(ref _BeautyNextRoom, KEY_BEAUTY_NEXT_ROOM);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_LEVEL_NEXT_ROOM);
            strDic.Add(KEY_LEVEL_NEXT_ROOM,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LEVEL_NEXT_ROOM],KEY_LEVEL_NEXT_ROOM);
            obj.GetField(ref _LevelNextRoom, KEY_LEVEL_NEXT_ROOM);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_HIDE_LOCKED);
            strDic.Add(KEY_HIDE_LOCKED,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_HIDE_LOCKED],KEY_HIDE_LOCKED);
            obj.GetField(ref _HideLocked, KEY_HIDE_LOCKED);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ICON_LOCKED);
            strDic.Add(KEY_ICON_LOCKED,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ICON_LOCKED],KEY_ICON_LOCKED);
            obj.GetFieldUnescape(ref _IconLocked,KEY_ICON_LOCKED);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ICON_FURNITURE_GROUP);
            strDic.Add(KEY_ICON_FURNITURE_GROUP,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ICON_FURNITURE_GROUP],KEY_ICON_FURNITURE_GROUP);
            obj.GetField(ref _IconFurnitureGroup, KEY_ICON_FURNITURE_GROUP);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ICON);
            strDic.Add(KEY_ICON,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ICON],KEY_ICON);
			// The five icon columns are written into _Icon by fixed position with GetField. Their
			// strCol slots and strDic values come from GetFieldUnescape on the same key.
			obj.GetField(ref _Icon[0], KEY_ICON);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ICON_1);
            strDic.Add(KEY_ICON_1,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ICON_1],KEY_ICON_1);
			obj.GetField(ref _Icon[1], KEY_ICON_1);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ICON_2);
            strDic.Add(KEY_ICON_2,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ICON_2],KEY_ICON_2);
			obj.GetField(ref _Icon[2], KEY_ICON_2);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ICON_3);
            strDic.Add(KEY_ICON_3,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ICON_3],KEY_ICON_3);
			obj.GetField(ref _Icon[3], KEY_ICON_3);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ICON_4);
            strDic.Add(KEY_ICON_4,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ICON_4],KEY_ICON_4);
			obj.GetField(ref _Icon[4], KEY_ICON_4);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_BACKGROUND_UNLOCK);
            strDic.Add(KEY_BACKGROUND_UNLOCK,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_BACKGROUND_UNLOCK],KEY_BACKGROUND_UNLOCK);
            obj.GetFieldUnescape(ref _BackgroundUnlock,KEY_BACKGROUND_UNLOCK);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_BACKGROUND_LOCKED);
            strDic.Add(KEY_BACKGROUND_LOCKED,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_BACKGROUND_LOCKED],KEY_BACKGROUND_LOCKED);
            obj.GetFieldUnescape(ref _BackgroundLocked,KEY_BACKGROUND_LOCKED);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_BG_RES);
            strDic.Add(KEY_BG_RES,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_BG_RES],KEY_BG_RES);
            obj.GetFieldUnescape(ref _BgRes,KEY_BG_RES);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_IN_DESIGN_FUR_GROUP);
            strDic.Add(KEY_IN_DESIGN_FUR_GROUP,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_IN_DESIGN_FUR_GROUP],KEY_IN_DESIGN_FUR_GROUP);
            // This is the last column read. Its strCol slot, 20, is the final index below
            // MAX_RECORD.
            obj.GetField(ref _InDesignFurGroup, KEY_IN_DESIGN_FUR_GROUP);
        }

        /// <summary>
        /// 获取表格中指定列的值。
        /// </summary>
        /// <param name="key">指定列名</param>
        /// <returns>返回列的值。</returns>
        public string GetValue(string key)
        {
            // When the key is missing, TryGetValue overwrites result with null, so an unknown
            // column name returns null despite this string.Empty start.
            string result = string.Empty;
            strDic.TryGetValue(key,out result);
            return result;
        }
    }
}
