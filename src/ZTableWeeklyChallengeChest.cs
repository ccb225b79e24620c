/*
 * Loads the weekly challenge chest table from a JSON array. LoadTable parses the text, checks that
 * it is an array and builds one Entry per element, stored both in file order and by id. Each Entry
 * reads every column three ways: as a raw string in a key-indexed dictionary, as a raw string in
 * strCol at its _ID position, and as a typed field. This lets the same value be fetched as text by
 * key, as text by column position, or through a typed property. Rewards are stored as three
 * parallel slots of item id, count and weight.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZTableWeeklyChallengeChest : ZTableInterface
{
    /// <summary>
    /// JSON keys of the columns. Load reads them in the same order as the _ID enum.
    /// </summary>
    public static readonly string KEY_ID = "id";
    public static readonly string KEY_NAME = "name";
    public static readonly string KEY_REWARD_ITEM_ID_1 = "reward_item_id_1";
    public static readonly string KEY_REWARD_NUM_1 = "reward_num_1";
    public static readonly string KEY_REWARD_WEIGHT_1 = "reward_weight_1";
    public static readonly string KEY_REWARD_ITEM_ID_2 = "reward_item_id_2";
    public static readonly string KEY_REWARD_NUM_2 = "reward_num_2";
    public static readonly string KEY_REWARD_WEIGHT_2 = "reward_weight_2";
    public static readonly string KEY_REWARD_ITEM_ID_3 = "reward_item_id_3";
    public static readonly string KEY_REWARD_NUM_3 = "reward_num_3";
    public static readonly string KEY_REWARD_WEIGHT_3 = "reward_weight_3";
    public static readonly string KEY_CLAIM_ALL_GEM = "claim_all_gem";
    public static readonly string KEY_CHEST_ICON = "chest_icon";
    public static readonly string KEY_STEP_NUMBER = "step_number";

    /// <summary>
    /// Positions in strCol. INVLAID_INDEX is -1, so ID_ID is 0, ID_STEP_NUMBER is 13 and MAX_RECORD
    /// is 14, which is the array length.
    /// </summary>
    public enum _ID
    {
        INVLAID_INDEX = -1,
        ID_ID,
        ID_NAME,
        ID_REWARD_ITEM_ID_1,
        ID_REWARD_NUM_1,
        ID_REWARD_WEIGHT_1,
        ID_REWARD_ITEM_ID_2,
        ID_REWARD_NUM_2,
        ID_REWARD_WEIGHT_2,
        ID_REWARD_ITEM_ID_3,
        ID_REWARD_NUM_3,
        ID_REWARD_WEIGHT_3,
        ID_CLAIM_ALL_GEM,
        ID_CHEST_ICON,
        ID_STEP_NUMBER,
        MAX_RECORD,
    }

    public class Entry
    {
        private int _Id;
        public int Id { get { return _Id; } }

        private string _Name;
        public string Name { get { return _Name; } }

        /// <summary>
        /// The slot count is public, but the getters below check against the literal 3.
        /// </summary>
        public readonly int _RewardItemIdCount = 3;

        private int[] _RewardItemId = new int[3];

        /// <summary>
        /// Slot idx 0 to 2 maps to reward_item_id_1 to _3. Any other idx returns -1.
        /// </summary>
        public int GetRewardItemIdByIndex(int idx)
        {
            if (idx >= 0 && idx < 3)
            {
                return _RewardItemId[idx];
            }
            return -1;
        }
        public readonly int _RewardNumCount = 3;

        private int[] _RewardNum = new int[3];

        /// <summary>
        /// Returns the count for slot idx 0 to 2, and -1 for any other idx.
        /// </summary>
        public int GetRewardNumByIndex(int idx)
        {
            if (idx >= 0 && idx < 3)
            {
                return _RewardNum[idx];
            }
            return -1;
        }
        public readonly int _RewardWeightCount = 3;

        private int[] _RewardWeight = new int[3];

        /// <summary>
        /// Returns the weight for slot idx 0 to 2, and -1 for any other idx.
        /// </summary>
        public int GetRewardWeightByIndex(int idx)
        {
            if (idx >= 0 && idx < 3)
            {
                return _RewardWeight[idx];
            }
            return -1;
        }
        private int _ClaimAllGem;
        public int ClaimAllGem { get { return _ClaimAllGem; } }

        private string _ChestIcon;
        public string ChestIcon { get { return _ChestIcon; } }

        private int _StepNumber;
        public int StepNumber { get { return _StepNumber; } }


        /// <summary>
        /// For each column, _str is reset to empty before reading, so a key that is absent in this
        /// row is stored as empty text rather than the previous column's value. Each key is added
        /// once to a fresh dictionary, so Add cannot hit a duplicate within one call.
        /// </summary>
        public void Load(JSONObject obj)
        {
            // New arrays are made on each call, so loading the same Entry again replaces all of
            // its strings.
            strCol = new string[(int)_ID.MAX_RECORD];
            for (int i = 0; i < (int)_ID.MAX_RECORD; ++i) { strCol[i] = string.Empty; }
            strDic = new Dictionary<string, string>();
            string _str = string.Empty;

            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_ID, string.Empty);
            strDic.Add(KEY_ID, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID, string.Empty);
            obj.GetField(ref _Id, KEY_ID);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_NAME, string.Empty);
            strDic.Add(KEY_NAME, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME], KEY_NAME, string.Empty);
            obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_REWARD_ITEM_ID_1, string.Empty);
            strDic.Add(KEY_REWARD_ITEM_ID_1, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REWARD_ITEM_ID_1], KEY_REWARD_ITEM_ID_1, string.Empty);
            // The first reward slot is stored at array index 0, so JSON suffix n goes to index
            // n−1.
            obj.GetField(ref _RewardItemId[0], KEY_REWARD_ITEM_ID_1);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_REWARD_NUM_1, string.Empty);
            strDic.Add(KEY_REWARD_NUM_1, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REWARD_NUM_1], KEY_REWARD_NUM_1, string.Empty);
            obj.GetField(ref _RewardNum[0], KEY_REWARD_NUM_1);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_REWARD_WEIGHT_1, string.Empty);
            strDic.Add(KEY_REWARD_WEIGHT_1, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REWARD_WEIGHT_1], KEY_REWARD_WEIGHT_1, string.Empty);
            obj.GetField(ref _RewardWeight[0], KEY_REWARD_WEIGHT_1);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_REWARD_ITEM_ID_2, string.Empty);
            strDic.Add(KEY_REWARD_ITEM_ID_2, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REWARD_ITEM_ID_2], KEY_REWARD_ITEM_ID_2, string.Empty);
            obj.GetField(ref _RewardItemId[1], KEY_REWARD_ITEM_ID_2);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_REWARD_NUM_2, string.Empty);
            strDic.Add(KEY_REWARD_NUM_2, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REWARD_NUM_2], KEY_REWARD_NUM_2, string.Empty);
            obj.GetField(ref _RewardNum[1], KEY_REWARD_NUM_2);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_REWARD_WEIGHT_2, string.Empty);
            strDic.Add(KEY_REWARD_WEIGHT_2, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REWARD_WEIGHT_2], KEY_REWARD_WEIGHT_2, string.Empty);
            obj.GetField(ref _RewardWeight[1], KEY_REWARD_WEIGHT_2);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_REWARD_ITEM_ID_3, string.Empty);
            strDic.Add(KEY_REWARD_ITEM_ID_3, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REWARD_ITEM_ID_3], KEY_REWARD_ITEM_ID_3, string.Empty);
            obj.GetField(ref _RewardItemId[2], KEY_REWARD_ITEM_ID_3);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_REWARD_NUM_3, string.Empty);
            strDic.Add(KEY_REWARD_NUM_3, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REWARD_NUM_3], KEY_REWARD_NUM_3, string.Empty);
            obj.GetField(ref _RewardNum[2], KEY_REWARD_NUM_3);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_REWARD_WEIGHT_3, string.Empty);
            strDic.Add(KEY_REWARD_WEIGHT_3, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REWARD_WEIGHT_3], KEY_REWARD_WEIGHT_3, string.Empty);
            obj.GetField(ref _RewardWeight[2], KEY_REWARD_WEIGHT_3);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_CLAIM_ALL_GEM, string.Empty);
            strDic.Add(KEY_CLAIM_ALL_GEM, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CLAIM_ALL_GEM], KEY_CLAIM_ALL_GEM, string.Empty);
            obj.GetField(ref _ClaimAllGem, KEY_CLAIM_ALL_GEM);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_CHEST_ICON, string.Empty);
            strDic.Add(KEY_CHEST_ICON, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CHEST_ICON], KEY_CHEST_ICON, string.Empty);
            obj.GetFieldUnescape(ref _ChestIcon, KEY_CHEST_ICON, string.Empty);
            _str = string.Empty;
            obj.GetFieldUnescape(ref _str, KEY_STEP_NUMBER, string.Empty);
            strDic.Add(KEY_STEP_NUMBER, _str);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_STEP_NUMBER], KEY_STEP_NUMBER, string.Empty);
            obj.GetField(ref _StepNumber, KEY_STEP_NUMBER);
        }
        /// <summary>
        /// Raw column text indexed by (int)_ID. It is filled by Load.
        /// </summary>
        public string[] strCol;
        private Dictionary<string, string> strDic;
        /// <summary>
        /// TryGetValue sets value to null on a miss, so an unknown key returns null rather than the
        /// empty initial string. strDic exists only after Load.
        /// </summary>
        public string GetValue(string key)
        {
            string value = string.Empty;
            strDic.TryGetValue(key, out value);
            return value;
        }
    }

    /// <summary>
    /// The table name returned by GetInstanceFile.
    /// </summary>
    private const string TAB_FILE_DATA = "weekly_challenge_chest";
    private List<Entry> _entries = new List<Entry>();
    private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

    public ZTableWeeklyChallengeChest()
    {
    }
    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    public List<Entry> entries
    {
        get { return _entries; }
    }

    /// <summary>
    /// Returns null when no row has this id.
    /// </summary>
    public Entry GetEntryByID(int id)
    {
        Entry entry = null;
        if (_entryByID.TryGetValue(id, out entry))
        {
            return entry;
        }
        return null;
    }

    /// <summary>
    /// Both collections are cleared first. A parse failure leaves the table empty, and a top-level
    /// value that is not an array throws.
    /// </summary>
    public void LoadTable(string content) 
    {
        _entries.Clear();
        _entryByID.Clear();
        JSONObject jsonObject = LoadFromStr(content);
        if (null != jsonObject)
        {
            if (jsonObject.type != JSONObject.Type.ARRAY)
            {
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonObject.type);
            }
            for (int i = 0; i < jsonObject.Count; ++i)
            {
                Entry entry = new Entry();
                entry.Load(jsonObject[i]);
                // Added by id before being added to the list. A repeated id makes Dictionary.Add
                // throw, so that row never reaches the list, and rows before it stay loaded.
                _entryByID.Add(entry.Id, entry);
                _entries.Add(entry);
            }
        }
    }

    /// <summary>
    /// Parse exceptions are logged and turned into null, which LoadTable treats as an empty table.
    /// </summary>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try {
            JSONObject jsonObject = JSONObject.Create(jsonStr, -2, false, false);
            return jsonObject;
        } catch (System.Exception e) {
            UnityEngine.Debug.LogError(e.Message);
            return null;
        }
    }
}
