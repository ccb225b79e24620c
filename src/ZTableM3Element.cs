/*
 * Loads a JSON array of element rows into Entry objects, kept in an ordered list and in a lookup
 * keyed by a TaldaVel.ZElementName enum value rather than an integer. LoadTable clears both
 * collections, parses the text via LoadFromStr and lets each Entry read its nineteen columns from
 * one array element. The id, group and layer columns are parsed from text into enums,
 * case-insensitively, and fall back to each enum's NULL member when parsing fails; the other
 * columns are read as ints or strings. A parse exception is logged and leaves the table empty, and
 * a non-array root throws ZTableException. Each Entry also keeps every column's raw text, by _ID
 * index and by column name.
 */
using System;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class ZTableM3Element : ZTableInterface
{
    #region ENUM
    /// <summary>
    /// Column positions in Entry.strCol, one per KEY_ constant; MAX_RECORD is the count that sizes
    /// the array, so any new column needs an index below it and MAX_RECORD raised.
    /// </summary>
    public enum _ID
    {
        INVLAID_INDEX = -1,

        ID_ID = 0,
        ID_NAME = 1,
        ID_GROUP = 2,
        ID_LAYER = 3,
        ID_WIDTH = 4,
        ID_HEIGHT = 5,
        ID_LEVEL = 6,
        ID_ERASE_COLOR = 7,
        ID_PREFAB = 8,
        ID_RESOURCE = 9,
        ID_GROUND_LAYER = 10,
        ID_CAN_SWAP = 11,
        ID_CAN_DROP = 12,
        ID_CAN_SHUFFLE = 13,
        ID_FROZEN = 14,
        ID_EXPLORE_BLOCK = 15,
        ID_HIDE_OBJECT = 16,
        ID_PASS_SAME_LEVEL_MSG = 17,
        ID_PASS_NEIGHBOR_MSG = 18,

        MAX_RECORD = 19
    }
    #endregion

    private const string TAB_FILE_DATA = "m3_element";
    private List<Entry> _entries = new List<Entry>();
    /// <summary>
    /// Keyed by the parsed element enum, so two rows whose id text parses to the same member clash
    /// in this lookup.
    /// </summary>
    private Dictionary<TaldaVel.ZElementName, Entry> _entryByID = new Dictionary<TaldaVel.ZElementName, Entry>();

    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    #region Column Key string

    public static readonly string KEY_ID = "id";
    public static readonly string KEY_NAME = "name";
    public static readonly string KEY_GROUP = "group";
    public static readonly string KEY_LAYER = "layer";
    public static readonly string KEY_WIDTH = "width";
    public static readonly string KEY_HEIGHT = "height";
    public static readonly string KEY_LEVEL = "level";
    public static readonly string KEY_ERASE_COLOR = "erase_color";
    public static readonly string KEY_PREFAB = "prefab";
    public static readonly string KEY_RESOURCE = "resource";
    public static readonly string KEY_GROUND_LAYER = "ground_layer";
    public static readonly string KEY_CAN_SWAP = "can_swap";
    public static readonly string KEY_CAN_DROP = "can_drop";
    public static readonly string KEY_CAN_SHUFFLE = "can_shuffle";
    public static readonly string KEY_FROZEN = "frozen";
    public static readonly string KEY_EXPLORE_BLOCK = "explore_block";
    public static readonly string KEY_HIDE_OBJECT = "hide_object";
    public static readonly string KEY_PASS_SAME_LEVEL_MSG = "pass_same_level_msg";
    public static readonly string KEY_PASS_NEIGHBOR_MSG = "pass_neighbor_msg";
    #endregion

    public List<Entry> entries { get { return _entries; } }

    /// <summary>
    /// Returns null when no row parsed to this enum value, including when no row fell back to NULL.
    /// </summary>
    public Entry GetEntryByID(TaldaVel.ZElementName id)
    {
        Entry entry = null;
        if (_entryByID.TryGetValue(id, out entry))
        {
            return entry;
        }

        return null;
    }

    #region implement interface ZTableInterface
    public void LoadTable(string content)
    {
        // Emptying both collections first makes a reload replace every earlier row.
        _entries.Clear();
        _entryByID.Clear();

        JSONObject jsonData = LoadFromStr(content);
        if (jsonData != null)
        {
            if (jsonData.type != JSONObject.Type.ARRAY)
            {
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonData.type);
            }

            for (int i = 0; i < jsonData.Count; ++i)
            {
                var entry = new Entry();
                entry.Load(jsonData[i]);
                // Dictionary.Add throws on a repeated key and ends the load. Since an unparseable
                // id falls back to ZElementName.NULL, two rows with bad or missing ids both map to
                // NULL and the second one throws; rows read earlier stay loaded, and the failing
                // row is in neither collection.
                _entryByID.Add(entry.Id, entry);
                _entries.Add(entry);
            }
        }

    }
    #endregion

    #region Json
    public JSONObject LoadFromStr(string jsonStr)
    {
        // Any parse exception is logged and reported as null, which LoadTable treats as no rows at
        // all.
        try
        {
            JSONObject json = JSONObject.Create(jsonStr, -2, false, false);
            return json;
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError(ex.Message);
        }

        return null;
    }
    #endregion

    /// <summary>
    /// One element row; Load must run before GetValue or strCol, because both are built there.
    /// </summary>
    public class Entry
    {
        #region Column declaration
        /// <summary>
        /// Id, group and layer hold enum values parsed from text; the width, height, level, colour
        /// and flag columns are ints, and the prefab, resource and ground layer columns are
        /// strings.
        /// </summary>
        private TaldaVel.ZElementName _Id;
        private string _Name;
        private TaldaVel.ZElementGroup _Group;
        private TaldaVel.ZElementLayer _Layer;
        private int _Width;
        private int _Height;
        private int _Level;
        private int _EraseColor;
        private string _Prefab;
        private string _Resource;
        private string _GroundLayer;
        private int _CanSwap;
        private int _CanDrop;
        private int _CanShuffle;
        private int _Frozen;
        private int _ExploreBlock;
        private int _HideObject;
        private int _PassSameLevelMsg;
        private int _PassNeighborMsg;
        public string[] strCol;
        private Dictionary<string, string> strDic;
        #endregion

        public Entry()
        {
        }

        #region Column
        public TaldaVel.ZElementName Id { get { return _Id; } }
        public string Name { get { return _Name; } }
        public TaldaVel.ZElementGroup Group { get { return _Group; } }
        public TaldaVel.ZElementLayer Layer { get { return _Layer; } }
        public int Width { get { return _Width; } }
        public int Height { get { return _Height; } }
        public int Level { get { return _Level; } }
        public int EraseColor { get { return _EraseColor; } }
        public string Prefab { get { return _Prefab; } }
        public string Resource { get { return _Resource; } }
        public string GroundLayer { get { return _GroundLayer; } }
        public int CanSwap { get { return _CanSwap; } }
        public int CanDrop { get { return _CanDrop; } }
        public int CanShuffle { get { return _CanShuffle; } }
        public int Frozen { get { return _Frozen; } }
        public int ExploreBlock { get { return _ExploreBlock; } }
        public int HideObject { get { return _HideObject; } }
        public int PassSameLevelMsg { get { return _PassSameLevelMsg; } }
        public int PassNeighborMsg { get { return _PassNeighborMsg; } }
        #endregion
        #region Operation funcion
        public void Load(JSONObject obj)
        {
            // strCol is recreated on each Load with one empty-string slot per _ID column before
            // the columns are read in.
            strCol = new string[(int)_ID.MAX_RECORD];
            for (int i = 0; i < (int)_ID.MAX_RECORD; ++i)
                strCol[i] = string.Empty;
            strDic = new Dictionary<string, string>();
            string strTempValue = string.Empty;

            #region Parse
            strTempValue = string.Empty;
			// Every column is read as unescaped text into strDic and into strCol at its _ID index,
			// and only then into its typed field.
			obj.GetFieldUnescape(ref strTempValue,KEY_ID, string.Empty);
			strDic.Add(KEY_ID, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID);
            // Parsing is done by hand because the field is an enum: the JSON value's text goes
            // through Enum.Parse with ignoreCase true, so "foo" and "FOO" give the same member.
            try
            {
                // A missing id field gives an empty string, which Enum.Parse rejects with
                // ArgumentException; numeric text such as "5" parses to the value 5 even if no
                // member has that value.
                _Id = (TaldaVel.ZElementName)Enum.Parse(typeof(TaldaVel.ZElementName), obj.GetField(KEY_ID) != null ? obj.GetField(KEY_ID).str : string.Empty, true);
            }
            catch (ArgumentException e)
            {
                UnityEngine.Debug.LogException(e);
                _Id = TaldaVel.ZElementName.NULL;
            }
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_NAME, string.Empty);
			strDic.Add(KEY_NAME, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME], KEY_NAME);
            obj.GetFieldUnescape(ref _Name, KEY_NAME);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_GROUP, string.Empty);
			strDic.Add(KEY_GROUP, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_GROUP], KEY_GROUP);
            try
            {
                // Same scheme as the id: case-insensitive parse of the group text, with a missing
                // or unknown name logged and mapped to ZElementGroup.NULL.
                _Group = (TaldaVel.ZElementGroup)Enum.Parse(typeof(TaldaVel.ZElementGroup), obj.GetField(KEY_GROUP) != null ? obj.GetField(KEY_GROUP).str : string.Empty, true);
            }
            catch (ArgumentException e)
            {
                UnityEngine.Debug.LogException(e);
                _Group = TaldaVel.ZElementGroup.NULL;
            }
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_LAYER, string.Empty);
			strDic.Add(KEY_LAYER, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LAYER], KEY_LAYER);
            try
            {
                // The layer column follows the same path, falling back to ZElementLayer.NULL when
                // its text is missing or names no member.
                _Layer = (TaldaVel.ZElementLayer)Enum.Parse(typeof(TaldaVel.ZElementLayer), obj.GetField(KEY_LAYER) != null ? obj.GetField(KEY_LAYER).str : string.Empty, true);
            }
            catch (ArgumentException e)
            {
                UnityEngine.Debug.LogException(e);
                _Layer = TaldaVel.ZElementLayer.NULL;
            }
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_WIDTH, string.Empty);
			strDic.Add(KEY_WIDTH, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_WIDTH], KEY_WIDTH);
            // Width, height, level and erase colour are read straight into ints, while their
            // strCol and strDic copies keep the text.
            obj.GetField(ref _Width, KEY_WIDTH);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_HEIGHT, string.Empty);
			strDic.Add(KEY_HEIGHT, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_HEIGHT], KEY_HEIGHT);
            obj.GetField(ref _Height, KEY_HEIGHT);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_LEVEL, string.Empty);
			strDic.Add(KEY_LEVEL, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LEVEL], KEY_LEVEL);
            obj.GetField(ref _Level, KEY_LEVEL);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_ERASE_COLOR, string.Empty);
			strDic.Add(KEY_ERASE_COLOR, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ERASE_COLOR], KEY_ERASE_COLOR);
            obj.GetField(ref _EraseColor, KEY_ERASE_COLOR);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_PREFAB, string.Empty);
			strDic.Add(KEY_PREFAB, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_PREFAB], KEY_PREFAB);
            // Prefab, resource and ground layer are kept as unescaped strings in their fields as
            // well as in both raw views.
            obj.GetFieldUnescape(ref _Prefab, KEY_PREFAB);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_RESOURCE, string.Empty);
			strDic.Add(KEY_RESOURCE, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_RESOURCE], KEY_RESOURCE);
            obj.GetFieldUnescape(ref _Resource, KEY_RESOURCE);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_GROUND_LAYER, string.Empty);
			strDic.Add(KEY_GROUND_LAYER, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_GROUND_LAYER], KEY_GROUND_LAYER);
            obj.GetFieldUnescape(ref _GroundLayer, KEY_GROUND_LAYER);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_CAN_SWAP, string.Empty);
			strDic.Add(KEY_CAN_SWAP, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CAN_SWAP], KEY_CAN_SWAP);
            // The swap, drop, shuffle, frozen, explore-block, hide and message columns are all
            // stored as ints rather than bools, so callers compare them as numbers.
            obj.GetField(ref _CanSwap, KEY_CAN_SWAP);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_CAN_DROP, string.Empty);
			strDic.Add(KEY_CAN_DROP, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CAN_DROP], KEY_CAN_DROP);
            obj.GetField(ref _CanDrop, KEY_CAN_DROP);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_CAN_SHUFFLE, string.Empty);
			strDic.Add(KEY_CAN_SHUFFLE, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CAN_SHUFFLE], KEY_CAN_SHUFFLE);
            obj.GetField(ref _CanShuffle, KEY_CAN_SHUFFLE);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_FROZEN, string.Empty);
			strDic.Add(KEY_FROZEN, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_FROZEN], KEY_FROZEN);
            obj.GetField(ref _Frozen, KEY_FROZEN);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_EXPLORE_BLOCK, string.Empty);
			strDic.Add(KEY_EXPLORE_BLOCK, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_EXPLORE_BLOCK], KEY_EXPLORE_BLOCK);
            obj.GetField(ref _ExploreBlock, KEY_EXPLORE_BLOCK);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_HIDE_OBJECT, string.Empty);
			strDic.Add(KEY_HIDE_OBJECT, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_HIDE_OBJECT], KEY_HIDE_OBJECT);
            obj.GetField(ref _HideObject, KEY_HIDE_OBJECT);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_PASS_SAME_LEVEL_MSG, string.Empty);
			strDic.Add(KEY_PASS_SAME_LEVEL_MSG, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_PASS_SAME_LEVEL_MSG], KEY_PASS_SAME_LEVEL_MSG);
            obj.GetField(ref _PassSameLevelMsg, KEY_PASS_SAME_LEVEL_MSG);
            strTempValue = string.Empty;
			obj.GetFieldUnescape(ref strTempValue,KEY_PASS_NEIGHBOR_MSG, string.Empty);
			strDic.Add(KEY_PASS_NEIGHBOR_MSG, strTempValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_PASS_NEIGHBOR_MSG], KEY_PASS_NEIGHBOR_MSG);
            obj.GetField(ref _PassNeighborMsg, KEY_PASS_NEIGHBOR_MSG);
            #endregion
        }

        /// <summary>
        /// An unknown column name returns null, because a failed TryGetValue replaces the
        /// empty-string start value with default.
        /// </summary>
        public string GetValue(string key)
        {
            string value = string.Empty;
            strDic.TryGetValue(key, out value);
            return value;
        }
        #endregion
    }
}
