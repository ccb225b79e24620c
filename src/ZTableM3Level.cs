/*
 * Loads the "m3_level" table from a JSON array into Entry objects. Entries are kept in load order
 * and in a dictionary keyed by their integer id. Entry.Load reads each column three times: as a
 * raw string in strDic under its key name, as a raw string in strCol at its _ID index, and as a
 * typed value returned by a property or an indexed getter. LoadTable must run before any lookup,
 * and Load must run before GetValue.
 */
using System;
using System.IO;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

[System.Serializable]
public class ZTableM3Level : ZTableInterface
{

	#region Exterior Methods
	
	/// <summary>
	/// Table name returned by GetInstanceFile for the ZTableInterface loader.
	/// </summary>
	private const string TAB_FILE_DATA = @"m3_level";

	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	#endregion  

	#region Members

	private List<Entry>	_entries = new List<Entry>( );
	/// <summary>
	/// Keyed by the parsed integer id, while strCol[0] and strDic["id"] keep the same id as text.
	/// </summary>
	private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

	#endregion

	#region Constructor and Destructor
	public ZTableM3Level ( ) {}
	#endregion

    #region Local Properties

    /// <summary>
    /// Exposes the internal list itself, so edits by callers affect the table.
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
    /// An id with no row gives null, so callers must check the result before use.
    /// </summary>
    public Entry GetEntryByID(int id)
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

    public static readonly string KEY_ID = "id";
    public static readonly string KEY_NAME = "name";
    public static readonly string KEY_LEVEL_FILE = "level_file";
    public static readonly string KEY_TUTORIAL_LEVEL_FILE_1 = "tutorial_level_file_1";
    public static readonly string KEY_TUTORIAL_LEVEL_FILE_2 = "tutorial_level_file_2";
    public static readonly string KEY_TUTORIAL_COMPLETE_IS_SHOW = "tutorial_complete_is_show";
    public static readonly string KEY_ENTRY_LIFE = "entry_life";
    public static readonly string KEY_REWARD_BASIC_COIN = "reward_basic_coin";
    public static readonly string KEY_ITEM_RECOMMEND = "item_recommend";
    public static readonly string KEY_CONSTANT_FAIL_TIMES = "constant_fail_times";
    /// <summary>
    /// Only this column is parsed into a float, and it is exposed through StandardPassRate.
    /// </summary>
    public static readonly string KEY_STANDARD_PASS_RATE = "standard_pass_rate";
    public static readonly string KEY_DIFFICULTY_MOVE_REDUCE_1 = "difficulty_move_reduce_1";
    public static readonly string KEY_DIFFICULTY_MOVE_REDUCE_2 = "difficulty_move_reduce_2";
    public static readonly string KEY_DIFFICULTY_MOVE_REDUCE_3 = "difficulty_move_reduce_3";

    public void LoadTable(string content)
    {
        // Clearing first means a failed parse or an empty array leaves no rows, not the rows from
        // the previous load.
        _entries.Clear();
		_entryByID.Clear();
        // LoadFromStr logs the error and returns null on a parse failure, which skips the loop
        // entirely.
        JSONObject root = LoadFromStr(content);
        if (root != null)
        {
			// A root that is not an array is treated as an error and throws, unlike a parse
			// failure, which only logs.
			if (root.type != JSONObject.Type.ARRAY)
				throw ZTableException.ErrorReader(@"Invalid Input data error, not valid json array! type is {0}", root.type);
            for (int i = 0; i < root.Count; ++i)
            {
                Entry obj = new Entry();
                obj.Load(root[i]);
                // A repeated id makes Dictionary.Add throw. Rows before it have already been added
                // to both collections.
                _entryByID.Add(obj.Id, obj);
                _entries.Add(obj);
            }
        }
    }

    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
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
    /// Indexes into Entry.strCol. For example, ID_ENTRY_LIFE = 6 means strCol[6] holds the raw
    /// "entry_life" text.
    /// </summary>
    public enum _ID
    {
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_NAME = 1,
		ID_LEVEL_FILE = 2,
		ID_TUTORIAL_LEVEL_FILE_1 = 3,
		ID_TUTORIAL_LEVEL_FILE_2 = 4,
		ID_TUTORIAL_COMPLETE_IS_SHOW = 5,
		ID_ENTRY_LIFE = 6,
		ID_REWARD_BASIC_COIN = 7,
		ID_ITEM_RECOMMEND = 8,
		ID_CONSTANT_FAIL_TIMES = 9,
		ID_STANDARD_PASS_RATE = 10,
		ID_DIFFICULTY_MOVE_REDUCE_1 = 11,
		ID_DIFFICULTY_MOVE_REDUCE_2 = 12,
		ID_DIFFICULTY_MOVE_REDUCE_3 = 13,

		/// <summary>
		/// Size of strCol, one slot per column above. It must stay in step with the KEY_ constants.
		/// </summary>
		MAX_RECORD = 14,
	}

    #endregion

    #region Entry
    /// <summary>
    /// One level row. Values stay at their defaults until Load fills them from a JSON object.
    /// </summary>
    public class Entry
    {

		#region Local Members

		private int _Id;
        private string _Name;
        private string _LevelFile;

        /// <summary>
        /// Public length of _TutorialLevelFile, matching the bound in GetTutorialLevelFileByIndex.
        /// </summary>
        public readonly int _TutorialLevelFileCount = 2;
		private string[] _TutorialLevelFile = new string[2];
        private int _TutorialCompleteIsShow;
        private int _EntryLife;
        private int _RewardBasicCoin;
        private int _ItemRecommend;
        private int _ConstantFailTimes;
        private float _StandardPassRate;

        /// <summary>
        /// Public length of _DifficultyMoveReduce, matching the bound in
        /// GetDifficultyMoveReduceByIndex.
        /// </summary>
        public readonly int _DifficultyMoveReduceCount = 3;
		private int[] _DifficultyMoveReduce = new int[3];
		public string[] strCol;
		private Dictionary<string, string> strDic;

		#endregion

		#region Local Methods

		#region Get Methods

		public int Id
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
        public string LevelFile
        {
			get {
				return _LevelFile;
			}
        }
        /// <summary>
        /// Indexes 0 and 1 map to tutorial_level_file_1 and _2. Any other index returns
        /// string.Empty.
        /// </summary>
        public string GetTutorialLevelFileByIndex(int idx)
        {
			if (0 <= idx && idx < 2)
			    return _TutorialLevelFile[idx];
			return string.Empty;
        }
        public int TutorialCompleteIsShow
        {
			get {
				return _TutorialCompleteIsShow;
			}
        }
        public int EntryLife
        {
			get {
				return _EntryLife;
			}
        }
        public int RewardBasicCoin
        {
			get {
				return _RewardBasicCoin;
			}
        }
        public int ItemRecommend
        {
			get {
				return _ItemRecommend;
			}
        }
        public int ConstantFailTimes
        {
			get {
				return _ConstantFailTimes;
			}
        }
        public float StandardPassRate
        {
			get {
				return _StandardPassRate;
			}
        }
        /// <summary>
        /// Indexes 0 to 2 map to difficulty_move_reduce_1 to _3. Out of range gives -1, so index 3
        /// returns -1 rather than throwing.
        /// </summary>
        public int GetDifficultyMoveReduceByIndex(int idx)
        {
			if (0 <= idx && idx < 3)
			    return _DifficultyMoveReduce[idx];
			return -1;
        }
        #endregion

        #region 对象加载
        /**
        * @brief prase from json object
        */
        public void Load(JSONObject obj)
        {
			// strCol is recreated with MAX_RECORD empty strings, so columns missing from the JSON
			// read as string.Empty rather than null.
			strCol = new string[(int)_ID.MAX_RECORD];
			for (int i = 0; i < (int)_ID.MAX_RECORD; i++) {
				strCol[i] = string.Empty;
			}
			// A fresh dictionary per Load keeps the Add calls below from failing with a duplicate
			// key on a reload.
			strDic = new Dictionary<string, string>();

			// The same three steps repeat for every column: copy the raw text into strDic and into
			// strCol at the _ID position, then read the typed value into its field.
			string str = string.Empty;
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_ID, string.Empty);
			strDic.Add(KEY_ID, str);
			obj.GetFieldUnescape(ref strCol[0], KEY_ID, string.Empty);
			// The id is read as an int here, and LoadTable uses that value as the dictionary key.
			obj.GetField(ref _Id, KEY_ID, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_NAME, string.Empty);
			strDic.Add(KEY_NAME, str);
			obj.GetFieldUnescape(ref strCol[1], KEY_NAME, string.Empty);
			obj.GetFieldUnescape(ref _Name, KEY_NAME, @"");
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_LEVEL_FILE, string.Empty);
			strDic.Add(KEY_LEVEL_FILE, str);
			obj.GetFieldUnescape(ref strCol[2], KEY_LEVEL_FILE, string.Empty);
			obj.GetFieldUnescape(ref _LevelFile, KEY_LEVEL_FILE, @"");
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_TUTORIAL_LEVEL_FILE_1, string.Empty);
			strDic.Add(KEY_TUTORIAL_LEVEL_FILE_1, str);
			obj.GetFieldUnescape(ref strCol[3], KEY_TUTORIAL_LEVEL_FILE_1, string.Empty);
			// The tutorial file names are read with GetField and not GetFieldUnescape, unlike
			// _Name and _LevelFile.
			obj.GetField(ref _TutorialLevelFile[0], KEY_TUTORIAL_LEVEL_FILE_1, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_TUTORIAL_LEVEL_FILE_2, string.Empty);
			strDic.Add(KEY_TUTORIAL_LEVEL_FILE_2, str);
			obj.GetFieldUnescape(ref strCol[4], KEY_TUTORIAL_LEVEL_FILE_2, string.Empty);
			obj.GetField(ref _TutorialLevelFile[1], KEY_TUTORIAL_LEVEL_FILE_2, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_TUTORIAL_COMPLETE_IS_SHOW, string.Empty);
			strDic.Add(KEY_TUTORIAL_COMPLETE_IS_SHOW, str);
			obj.GetFieldUnescape(ref strCol[5], KEY_TUTORIAL_COMPLETE_IS_SHOW, string.Empty);
			obj.GetField(ref _TutorialCompleteIsShow, KEY_TUTORIAL_COMPLETE_IS_SHOW, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_ENTRY_LIFE, string.Empty);
			strDic.Add(KEY_ENTRY_LIFE, str);
			obj.GetFieldUnescape(ref strCol[6], KEY_ENTRY_LIFE, string.Empty);
			obj.GetField(ref _EntryLife, KEY_ENTRY_LIFE, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_REWARD_BASIC_COIN, string.Empty);
			strDic.Add(KEY_REWARD_BASIC_COIN, str);
			obj.GetFieldUnescape(ref strCol[7], KEY_REWARD_BASIC_COIN, string.Empty);
			obj.GetField(ref _RewardBasicCoin, KEY_REWARD_BASIC_COIN, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_ITEM_RECOMMEND, string.Empty);
			strDic.Add(KEY_ITEM_RECOMMEND, str);
			obj.GetFieldUnescape(ref strCol[8], KEY_ITEM_RECOMMEND, string.Empty);
			obj.GetField(ref _ItemRecommend, KEY_ITEM_RECOMMEND, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_CONSTANT_FAIL_TIMES, string.Empty);
			strDic.Add(KEY_CONSTANT_FAIL_TIMES, str);
			obj.GetFieldUnescape(ref strCol[9], KEY_CONSTANT_FAIL_TIMES, string.Empty);
			obj.GetField(ref _ConstantFailTimes, KEY_CONSTANT_FAIL_TIMES, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_STANDARD_PASS_RATE, string.Empty);
			strDic.Add(KEY_STANDARD_PASS_RATE, str);
			obj.GetFieldUnescape(ref strCol[10], KEY_STANDARD_PASS_RATE, string.Empty);
			// Read into a float field, the only non-integer numeric column in this table.
			obj.GetField(ref _StandardPassRate, KEY_STANDARD_PASS_RATE, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_DIFFICULTY_MOVE_REDUCE_1, string.Empty);
			strDic.Add(KEY_DIFFICULTY_MOVE_REDUCE_1, str);
			obj.GetFieldUnescape(ref strCol[11], KEY_DIFFICULTY_MOVE_REDUCE_1, string.Empty);
			// The three move-reduce columns fill _DifficultyMoveReduce[0] to [2] in order.
			obj.GetField(ref _DifficultyMoveReduce[0], KEY_DIFFICULTY_MOVE_REDUCE_1, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_DIFFICULTY_MOVE_REDUCE_2, string.Empty);
			strDic.Add(KEY_DIFFICULTY_MOVE_REDUCE_2, str);
			obj.GetFieldUnescape(ref strCol[12], KEY_DIFFICULTY_MOVE_REDUCE_2, string.Empty);
			obj.GetField(ref _DifficultyMoveReduce[1], KEY_DIFFICULTY_MOVE_REDUCE_2, null);
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_DIFFICULTY_MOVE_REDUCE_3, string.Empty);
			strDic.Add(KEY_DIFFICULTY_MOVE_REDUCE_3, str);
			obj.GetFieldUnescape(ref strCol[13], KEY_DIFFICULTY_MOVE_REDUCE_3, string.Empty);
			obj.GetField(ref _DifficultyMoveReduce[2], KEY_DIFFICULTY_MOVE_REDUCE_3, null);
        }
        #endregion

		/// <summary>
		/// Takes a column name from the KEY_ constants and returns its raw text. It needs a prior
		/// Load, because strDic is null before then.
		/// </summary>
		public string GetValue(string key)
		{
			string value = string.Empty;
			// If the key is absent, TryGetValue writes null into value, so an unknown name returns
			// null.
			strDic.TryGetValue(key, out value);
			return value;
		}

		#endregion
    }
    #endregion
}
