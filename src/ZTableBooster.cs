/*
 * Loads the "booster" table from a JSON array of objects into Entry instances. Each entry is kept
 * both in load order and in a dictionary keyed by its string id. Each Entry parses every column
 * three ways: as a raw string in a dictionary keyed by column name, as a raw string in an array
 * indexed by the _ID enum, and as a typed field behind a read-only property. LoadTable must run
 * before any lookup, and Entry.Load must run before Entry.GetValue.
 */
using System;
using System.IO;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

[System.Serializable]
public class ZTableBooster : ZTableInterface
{

	#region Exterior Methods
	
	/// <summary>
	/// Table name returned by GetInstanceFile for the ZTableInterface loader.
	/// </summary>
	private const string TAB_FILE_DATA = @"booster";

	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	#endregion  

	#region Members

	/// <summary>
	/// The list and the dictionary hold the same Entry objects, so an entry found through either
	/// one is the same instance.
	/// </summary>
	private List<Entry>	_entries = new List<Entry>( );
	private Dictionary<string, Entry> _entryByID = new Dictionary<string, Entry>();

	#endregion

	#region Constructor and Destructor
	public ZTableBooster ( ) {}
	#endregion

    #region Local Properties

    /// <summary>
    /// Returns the live list, not a copy, so changes a caller makes to it change this table.
    /// </summary>
    public List<Entry> entries
    {
        get
        {
            return _entries;
        }
    }
    #endregion

    #region Exterior Methods

    /// <summary>
    /// Returns null for an unknown id instead of throwing. A null id would make
    /// Dictionary.TryGetValue throw an ArgumentNullException.
    /// </summary>
    public Entry GetEntryByID(string id)
    {
		Entry result = null;
		if (_entryByID.TryGetValue(id, out result)) {
			return result;
		} else {
			return null;
		}
    }

    #endregion

    #region Load Mehtods

    /// <summary>
    /// JSON field names. Each one also serves as the key for Entry.GetValue, and its position
    /// matches the _ID value of the same name.
    /// </summary>
    public static readonly string KEY_ID = "id";
    public static readonly string KEY_NAME = "name";
    public static readonly string KEY_ORDER = "order";
    public static readonly string KEY_UNLOCK_LEVEL = "unlock_level";
    public static readonly string KEY_UNLOCK_NUM = "unlock_num";
    public static readonly string KEY_TITLE = "title";
    public static readonly string KEY_DESC = "desc";
    public static readonly string KEY_USE_DESC = "use_desc";
    public static readonly string KEY_RESOURCE = "resource";
    public static readonly string KEY_RESOURCE_PCK = "resource_pck";
    public static readonly string KEY_UNLOCK_RESOURCE = "unlock_resource";
    public static readonly string KEY_RESOURCE_SUB_1 = "resource_sub_1";
    public static readonly string KEY_RESOURCE_SUB_2 = "resource_sub_2";
    public static readonly string KEY_BUY_ABLE = "buy_able";
    public static readonly string KEY_BUY_NUM = "buy_num";
    public static readonly string KEY_BUY_PRICE = "buy_price";
    public static readonly string KEY_BUY_PRICE_S = "buy_price_s";

    public void LoadTable(string content)
    {
        // Both collections are cleared before parsing, so a call that fails leaves the table empty
        // rather than holding old rows.
        _entries.Clear();
		_entryByID.Clear();
        // A parse failure is logged inside LoadFromStr and comes back as null, which skips the
        // loop and leaves the table empty.
        JSONObject root = LoadFromStr(content);
        if (root != null)
        {
			// Valid JSON whose root is not an array throws instead of being skipped.
			if (root.type != JSONObject.Type.ARRAY)
				throw ZTableException.ErrorReader(@"Invalid Input data error, not valid json array! type is {0}", root.type);
            for (int i = 0; i < root.Count; ++i)
            {
                Entry obj = new Entry();
                obj.Load(root[i]);
                // Dictionary.Add throws on a repeated id, so two rows with the same id stop the
                // load. Rows added before that point stay in both collections.
                _entryByID.Add(obj.Id, obj);
                _entries.Add(obj);
            }
        }
    }

    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            // Any exception from parsing is caught below, so callers see null rather than an
            // exception.
            JSONObject jsonObj = JSONObject.Create(jsonStr, -2, false, false);
            return jsonObj;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return null;
        }
    }
    /// <summary>
    /// Column positions within Entry.strCol. For example, strCol[(int)_ID.ID_TITLE], which is
    /// strCol[5], holds the raw "title" text.
    /// </summary>
    public enum _ID
    {
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_NAME = 1,
		ID_ORDER = 2,
		ID_UNLOCK_LEVEL = 3,
		ID_UNLOCK_NUM = 4,
		ID_TITLE = 5,
		ID_DESC = 6,
		ID_USE_DESC = 7,
		ID_RESOURCE = 8,
		ID_RESOURCE_PCK = 9,
		ID_UNLOCK_RESOURCE = 10,
		ID_RESOURCE_SUB_1 = 11,
		ID_RESOURCE_SUB_2 = 12,
		ID_BUY_ABLE = 13,
		ID_BUY_NUM = 14,
		ID_BUY_PRICE = 15,
		ID_BUY_PRICE_S = 16,

		/// <summary>
		/// Column count, used to size strCol. It must grow if a column is added.
		/// </summary>
		MAX_RECORD = 17,
	}

    #endregion

    #region Entry
    /// <summary>
    /// One row of the booster table. All of its fields stay at their defaults until Load runs.
    /// </summary>
    public class Entry
    {

		#region Local Members

		private string _Id;
        private string _Name;
        private int _Order;
        private int _UnlockLevel;
        private int _UnlockNum;
        private string _Title;
        private string _Desc;
        private string _UseDesc;
        private string _Resource;
        private string _ResourcePck;
        private string _UnlockResource;

        /// <summary>
        /// Public count of sub-resource slots, matching the size of _ResourceSub and the bound
        /// checked in GetResourceSubByIndex.
        /// </summary>
        public readonly int _ResourceSubCount = 2;
		private string[] _ResourceSub = new string[2];
        private int _BuyAble;
        private int _BuyNum;
        private int _BuyPrice;
        private int _BuyPriceS;
		/// <summary>
		/// Raw text of every column, indexed by _ID. Null until Load runs.
		/// </summary>
		public string[] strCol;
		private Dictionary<string, string> strDic;

		#endregion

		#region Local Methods

		#region Get Methods

		public string Id
        {
			get {
				return _Id;
			}
        }
        public string Name
        {
			get {
				return _Name;
			}
        }
        public int Order
        {
			get {
				return _Order;
			}
        }
        public int UnlockLevel
        {
			get {
				return _UnlockLevel;
			}
        }
        public int UnlockNum
        {
			get {
				return _UnlockNum;
			}
        }
        public string Title
        {
			get {
				return _Title;
			}
        }
        public string Desc
        {
			get {
				return _Desc;
			}
        }
        public string UseDesc
        {
			get {
				return _UseDesc;
			}
        }
        public string Resource
        {
			get {
				return _Resource;
			}
        }
        public string ResourcePck
        {
			get {
				return _ResourcePck;
			}
        }
        public string UnlockResource
        {
			get {
				return _UnlockResource;
			}
        }
        /// <summary>
        /// Valid indexes are 0 and 1. Any other index returns string.Empty rather than throwing, so
        /// 2 gives string.Empty.
        /// </summary>
        public string GetResourceSubByIndex(int idx)
        {
			if (0 <= idx && idx < 2)
			    return _ResourceSub[idx];
			return string.Empty;
        }
        public int BuyAble
        {
			get {
				return _BuyAble;
			}
        }
        public int BuyNum
        {
			get {
				return _BuyNum;
			}
        }
        public int BuyPrice
        {
			get {
				return _BuyPrice;
			}
        }
        public int BuyPriceS
        {
			get {
				return _BuyPriceS;
			}
        }
        #endregion

        #region 对象加载
        /**
        * @brief prase from json object
        */
        public void Load(JSONObject obj)
        {
			// strCol is rebuilt and pre-filled with string.Empty on each Load, so a column absent
			// from the JSON still reads as an empty string.
			strCol = new string[(int)_ID.MAX_RECORD];
			for (int i = 0; i < (int)_ID.MAX_RECORD; i++) {
				strCol[i] = string.Empty;
			}
			// A new dictionary on each Load means calling Load twice does not hit a duplicate-key
			// error in the Add calls below.
			strDic = new Dictionary<string, string>();

			// Each column follows the same three steps: reset str and copy the raw text into
			// strDic, copy it into strCol at its _ID position, then read the typed field.
			string str = string.Empty;
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_ID, string.Empty);
			strDic.Add(KEY_ID, str);
			obj.GetFieldUnescape(ref strCol[0], KEY_ID, string.Empty);
			obj.GetFieldUnescape(ref _Id, KEY_ID, @"");
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_NAME, string.Empty);
			strDic.Add(KEY_NAME, str);
			obj.GetFieldUnescape(ref strCol[1], KEY_NAME, string.Empty);
			obj.GetFieldUnescape(ref _Name, KEY_NAME, @"");
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_ORDER, string.Empty);
			strDic.Add(KEY_ORDER, str);
			obj.GetFieldUnescape(ref strCol[2], KEY_ORDER, string.Empty);
			// Numeric columns use GetField with null, while the raw string copies of the same
			// value use GetFieldUnescape.
			obj.GetField(ref _Order, KEY_ORDER, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_UNLOCK_LEVEL, string.Empty);
			strDic.Add(KEY_UNLOCK_LEVEL, str);
			obj.GetFieldUnescape(ref strCol[3], KEY_UNLOCK_LEVEL, string.Empty);
			obj.GetField(ref _UnlockLevel, KEY_UNLOCK_LEVEL, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_UNLOCK_NUM, string.Empty);
			strDic.Add(KEY_UNLOCK_NUM, str);
			obj.GetFieldUnescape(ref strCol[4], KEY_UNLOCK_NUM, string.Empty);
			obj.GetField(ref _UnlockNum, KEY_UNLOCK_NUM, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_TITLE, string.Empty);
			strDic.Add(KEY_TITLE, str);
			obj.GetFieldUnescape(ref strCol[5], KEY_TITLE, string.Empty);
			obj.GetFieldUnescape(ref _Title, KEY_TITLE, @"");
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_DESC, string.Empty);
			strDic.Add(KEY_DESC, str);
			obj.GetFieldUnescape(ref strCol[6], KEY_DESC, string.Empty);
			obj.GetFieldUnescape(ref _Desc, KEY_DESC, @"");
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_USE_DESC, string.Empty);
			strDic.Add(KEY_USE_DESC, str);
			obj.GetFieldUnescape(ref strCol[7], KEY_USE_DESC, string.Empty);
			obj.GetFieldUnescape(ref _UseDesc, KEY_USE_DESC, @"");
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_RESOURCE, string.Empty);
			strDic.Add(KEY_RESOURCE, str);
			obj.GetFieldUnescape(ref strCol[8], KEY_RESOURCE, string.Empty);
			obj.GetFieldUnescape(ref _Resource, KEY_RESOURCE, @"");
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_RESOURCE_PCK, string.Empty);
			strDic.Add(KEY_RESOURCE_PCK, str);
			obj.GetFieldUnescape(ref strCol[9], KEY_RESOURCE_PCK, string.Empty);
			obj.GetFieldUnescape(ref _ResourcePck, KEY_RESOURCE_PCK, @"");
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_UNLOCK_RESOURCE, string.Empty);
			strDic.Add(KEY_UNLOCK_RESOURCE, str);
			obj.GetFieldUnescape(ref strCol[10], KEY_UNLOCK_RESOURCE, string.Empty);
			obj.GetFieldUnescape(ref _UnlockResource, KEY_UNLOCK_RESOURCE, @"");
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_RESOURCE_SUB_1, string.Empty);
			strDic.Add(KEY_RESOURCE_SUB_1, str);
			obj.GetFieldUnescape(ref strCol[11], KEY_RESOURCE_SUB_1, string.Empty);
			// The sub-resource strings are read with GetField, not GetFieldUnescape as the other
			// string columns are.
			obj.GetField(ref _ResourceSub[0], KEY_RESOURCE_SUB_1, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_RESOURCE_SUB_2, string.Empty);
			strDic.Add(KEY_RESOURCE_SUB_2, str);
			obj.GetFieldUnescape(ref strCol[12], KEY_RESOURCE_SUB_2, string.Empty);
			obj.GetField(ref _ResourceSub[1], KEY_RESOURCE_SUB_2, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_BUY_ABLE, string.Empty);
			strDic.Add(KEY_BUY_ABLE, str);
			obj.GetFieldUnescape(ref strCol[13], KEY_BUY_ABLE, string.Empty);
			obj.GetField(ref _BuyAble, KEY_BUY_ABLE, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_BUY_NUM, string.Empty);
			strDic.Add(KEY_BUY_NUM, str);
			obj.GetFieldUnescape(ref strCol[14], KEY_BUY_NUM, string.Empty);
			obj.GetField(ref _BuyNum, KEY_BUY_NUM, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_BUY_PRICE, string.Empty);
			strDic.Add(KEY_BUY_PRICE, str);
			obj.GetFieldUnescape(ref strCol[15], KEY_BUY_PRICE, string.Empty);
			obj.GetField(ref _BuyPrice, KEY_BUY_PRICE, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_BUY_PRICE_S, string.Empty);
			strDic.Add(KEY_BUY_PRICE_S, str);
			obj.GetFieldUnescape(ref strCol[16], KEY_BUY_PRICE_S, string.Empty);
			obj.GetField(ref _BuyPriceS, KEY_BUY_PRICE_S, null);
        }
        #endregion

		/// <summary>
		/// Returns the raw text for a column name from the KEY_ constants. Load must run first, or
		/// strDic is still null.
		/// </summary>
		public string GetValue(string key)
		{
			string value = string.Empty;
			// For a name that is not one of the keys, TryGetValue sets value to null, so the
			// result is null rather than string.Empty.
			strDic.TryGetValue(key, out value);
			return value;
		}

		#endregion
    }
    #endregion
}
