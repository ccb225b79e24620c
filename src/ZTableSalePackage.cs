/*
 * Loads the sale_package table, a JSON array whose rows become Entry objects kept both in load
 * order and by id. LoadTable clears both caches, parses the text with LoadFromStr, rejects
 * anything but an array, and then hands each element to Entry.Load. Entry.Load reads every column
 * three ways: the unescaped text into strDic under its column name, the same text into strCol at
 * the slot named in _ID, and a typed value into a private field exposed by a getter. The KEY_
 * constants, the strCol slots and the _ID values follow one order, so a new column needs all three
 * updated together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class ZTableSalePackage : ZTableInterface
{
    /// <summary>
    /// JSON column names. Load uses each one as the strDic key and as the lookup name for both its
    /// text and its typed value.
    /// </summary>
    public static readonly string KEY_ID = "id";
    public static readonly string KEY_NAME = "name";
    public static readonly string KEY_ICON = "icon";
    public static readonly string KEY_TITLE = "title";
    public static readonly string KEY_DIALOG_ANIMATION = "dialog_animation";
    public static readonly string KEY_IAP_PCK_BG_BEFORE = "iap_pck_bg_before";
    public static readonly string KEY_IAP_PCK_BG_AFTER = "iap_pck_bg_after";
    public static readonly string KEY_IAP_PCK_ANIMATION = "iap_pck_animation";
    public static readonly string KEY_IAP_PCK_ID = "iap_pck_id";
    public static readonly string KEY_CURRENCY_PCK_BG_BEFORE = "currency_pck_bg_before";
    public static readonly string KEY_CURRENCY_PCK_BG_AFTER = "currency_pck_bg_after";
    public static readonly string KEY_CURRENCY_PCK_ANIMATION = "currency_pck_animation";
    public static readonly string KEY_CURRENCY_PCK_TITLE = "currency_pck_title";
    public static readonly string KEY_CURRENCY_ID = "currency_id";
    public static readonly string KEY_CURRENCY_NUM = "currency_num";
    public static readonly string KEY_EXTRA_PCT = "extra_pct";
    public static readonly string KEY_ITEM_ID_1 = "item_id_1";
    public static readonly string KEY_ITEM_NUM_1 = "item_num_1";
    public static readonly string KEY_ITEM_ID_2 = "item_id_2";
    public static readonly string KEY_ITEM_NUM_2 = "item_num_2";
    public static readonly string KEY_ITEM_ID_3 = "item_id_3";
    public static readonly string KEY_ITEM_NUM_3 = "item_num_3";
    public static readonly string KEY_ITEM_ID_4 = "item_id_4";
    public static readonly string KEY_ITEM_NUM_4 = "item_num_4";
    public static readonly string KEY_ITEM_ID_5 = "item_id_5";
    public static readonly string KEY_ITEM_NUM_5 = "item_num_5";

    /// <summary>
    /// One table row, whose fields are set only by Load. Before Load every string is null, every
    /// int is 0, and both item arrays are all zeros.
    /// </summary>
    public class Entry
    {
        private int        _Id;
        private string     _Name;
        private string     _Icon;
        private string     _Title;
        private string     _DialogAnimation;
        private string     _IapPckBgBefore;
        private string     _IapPckBgAfter;
        private string     _IapPckAnimation;
        private int        _IapPckId;
        private string     _CurrencyPckBgBefore;
        private string     _CurrencyPckBgAfter;
        private string     _CurrencyPckAnimation;
        private string     _CurrencyPckTitle;
        private int        _CurrencyId;
        private int        _CurrencyNum;
        private int        _ExtraPct;
        /// <summary>
        /// Raw text of every column, indexed by the _ID values; for example
        /// strCol[(int)_ID.ID_CURRENCY_NUM] is the currency_num text. It is null until Load runs
        /// and then holds 26 entries.
        /// </summary>
        public string[] strCol = null;
        /// <summary>
        /// Counts of the item slots; the range checks in GetItemIdByIndex and GetItemNumByIndex use
        /// the literal 5, which equals these counts.
        /// </summary>
        public readonly int _ItemIdCount = 5;
        /// <summary>
        /// Slot 0 holds item_id_1 and so on up to slot 4 for item_id_5; _ItemNum pairs with it by
        /// index.
        /// </summary>
        private int[] _ItemId = new int[5];
        public readonly int _ItemNumCount = 5;
        private int[] _ItemNum = new int[5];


        /// <summary>
        /// Maps column name to raw text and is built by Load; GetValue reads it, so Load has to run
        /// before GetValue.
        /// </summary>
        private Dictionary<string, string> strDic = null;

        public int Id { get{return _Id;} }
        public string Name { get{return _Name;} }
        public string Icon { get{return _Icon;} }
        public string Title { get{return _Title;} }
        public string DialogAnimation { get{return _DialogAnimation;} }
        public string IapPckBgBefore { get{return _IapPckBgBefore;} }
        public string IapPckBgAfter { get{return _IapPckBgAfter;} }
        public string IapPckAnimation { get{return _IapPckAnimation;} }
        public int IapPckId { get{return _IapPckId;} }
        public string CurrencyPckBgBefore { get{return _CurrencyPckBgBefore;} }
        public string CurrencyPckBgAfter { get{return _CurrencyPckBgAfter;} }
        public string CurrencyPckAnimation { get{return _CurrencyPckAnimation;} }
        public string CurrencyPckTitle { get{return _CurrencyPckTitle;} }
        public int CurrencyId { get{return _CurrencyId;} }
        public int CurrencyNum { get{return _CurrencyNum;} }
        public int ExtraPct { get{return _ExtraPct;} }
        /// <summary>
        /// Valid indexes are 0 to 4, mapping to item_id_1 through item_id_5; any other index, such
        /// as 5 or -1, returns -1 instead of throwing.
        /// </summary>
        public int GetItemIdByIndex (int idx)
        {
            if(idx >= 0 && idx < 5)
            {
                return _ItemId[idx];
            }
            return -1;
        }
        /// <summary>
        /// Same range and same -1 result as GetItemIdByIndex, for the matching item count.
        /// </summary>
        public int GetItemNumByIndex (int idx)
        {
            if(idx >= 0 && idx < 5)
            {
                return _ItemNum[idx];
            }
            return -1;

        }

        /// <summary>
        /// Builds a fresh strCol and strDic on each call, so loading a row again replaces the old
        /// text and Dictionary.Add never meets keys from an earlier load. Each column then goes
        /// through the same steps: reset strValue, read the unescaped text, add it under the column
        /// name, copy it into its strCol slot, and read the typed field.
        /// </summary>
        public void Load(JSONObject obj)
        {
            // 26 matches _ID.MAX_RECORD, and every slot starts as an empty string before any
            // column is read.
            strCol = new string[26];
            for(int i = 0;i < 26;++i)
            {
                strCol[i] = string.Empty;
            }
            strDic = new Dictionary<string, string>();
            string strValue = string.Empty;


            // strValue is reset before every column so that one column's text is never carried
            // into the next.
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ID, string.Empty);
            strDic.Add(KEY_ID, strValue);
            obj.GetFieldUnescape(ref strCol[0], KEY_ID, string.Empty);
            // Numeric columns are read with GetField straight into int fields, while their text is
            // still kept in strDic and strCol. The columns on this path are id, iap_pck_id,
            // currency_id, currency_num, extra_pct and all the item columns.
            obj.GetField(ref _Id, KEY_ID, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_NAME, string.Empty);
            strDic.Add(KEY_NAME, strValue);
            obj.GetFieldUnescape(ref strCol[1], KEY_NAME, string.Empty);
            // Text columns also go through GetFieldUnescape for the typed field, so the field, the
            // strDic value and the strCol value all read the same column in the same way.
            obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ICON, string.Empty);
            strDic.Add(KEY_ICON, strValue);
            obj.GetFieldUnescape(ref strCol[2], KEY_ICON, string.Empty);
            obj.GetFieldUnescape(ref _Icon, KEY_ICON, string.Empty);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_TITLE, string.Empty);
            strDic.Add(KEY_TITLE, strValue);
            obj.GetFieldUnescape(ref strCol[3], KEY_TITLE, string.Empty);
            obj.GetFieldUnescape(ref _Title, KEY_TITLE, string.Empty);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_DIALOG_ANIMATION, string.Empty);
            strDic.Add(KEY_DIALOG_ANIMATION, strValue);
            obj.GetFieldUnescape(ref strCol[4], KEY_DIALOG_ANIMATION, string.Empty);
            obj.GetFieldUnescape(ref _DialogAnimation, KEY_DIALOG_ANIMATION, string.Empty);

            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_IAP_PCK_BG_BEFORE, string.Empty);
            strDic.Add(KEY_IAP_PCK_BG_BEFORE, strValue);
            obj.GetFieldUnescape(ref strCol[5], KEY_IAP_PCK_BG_BEFORE, string.Empty);
            obj.GetFieldUnescape(ref _IapPckBgBefore, KEY_IAP_PCK_BG_BEFORE, string.Empty);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_IAP_PCK_BG_AFTER, string.Empty);
            strDic.Add(KEY_IAP_PCK_BG_AFTER, strValue);
            obj.GetFieldUnescape(ref strCol[6], KEY_IAP_PCK_BG_AFTER, string.Empty);
            obj.GetFieldUnescape(ref _IapPckBgAfter, KEY_IAP_PCK_BG_AFTER, string.Empty);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_IAP_PCK_ANIMATION, string.Empty);
            strDic.Add(KEY_IAP_PCK_ANIMATION, strValue);
            obj.GetFieldUnescape(ref strCol[7], KEY_IAP_PCK_ANIMATION, string.Empty);
            obj.GetFieldUnescape(ref _IapPckAnimation, KEY_IAP_PCK_ANIMATION, string.Empty);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_IAP_PCK_ID, string.Empty);
            strDic.Add(KEY_IAP_PCK_ID, strValue);
            obj.GetFieldUnescape(ref strCol[8], KEY_IAP_PCK_ID, string.Empty);
            // The package id is stored as an int, while its text form stays reachable through
            // GetValue or strCol[8].
            obj.GetField(ref _IapPckId, KEY_IAP_PCK_ID, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_CURRENCY_PCK_BG_BEFORE, string.Empty);
            strDic.Add(KEY_CURRENCY_PCK_BG_BEFORE, strValue);
            obj.GetFieldUnescape(ref strCol[9], KEY_CURRENCY_PCK_BG_BEFORE, string.Empty);
            obj.GetFieldUnescape(ref _CurrencyPckBgBefore, KEY_CURRENCY_PCK_BG_BEFORE, string.Empty);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_CURRENCY_PCK_BG_AFTER, string.Empty);
            strDic.Add(KEY_CURRENCY_PCK_BG_AFTER, strValue);
            obj.GetFieldUnescape(ref strCol[10], KEY_CURRENCY_PCK_BG_AFTER, string.Empty);
            obj.GetFieldUnescape(ref _CurrencyPckBgAfter, KEY_CURRENCY_PCK_BG_AFTER, string.Empty);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_CURRENCY_PCK_ANIMATION, string.Empty);
            strDic.Add(KEY_CURRENCY_PCK_ANIMATION, strValue);
            obj.GetFieldUnescape(ref strCol[11], KEY_CURRENCY_PCK_ANIMATION, string.Empty);
            obj.GetFieldUnescape(ref _CurrencyPckAnimation, KEY_CURRENCY_PCK_ANIMATION, string.Empty);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_CURRENCY_PCK_TITLE, string.Empty);
            strDic.Add(KEY_CURRENCY_PCK_TITLE, strValue);
            obj.GetFieldUnescape(ref strCol[12], KEY_CURRENCY_PCK_TITLE, string.Empty);
            obj.GetFieldUnescape(ref _CurrencyPckTitle, KEY_CURRENCY_PCK_TITLE, string.Empty);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_CURRENCY_ID, string.Empty);
            strDic.Add(KEY_CURRENCY_ID, strValue);
            obj.GetFieldUnescape(ref strCol[13], KEY_CURRENCY_ID, string.Empty);
            obj.GetField(ref _CurrencyId, KEY_CURRENCY_ID, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_CURRENCY_NUM, string.Empty);
            strDic.Add(KEY_CURRENCY_NUM, strValue);
            obj.GetFieldUnescape(ref strCol[14], KEY_CURRENCY_NUM, string.Empty);
            obj.GetField(ref _CurrencyNum, KEY_CURRENCY_NUM, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_EXTRA_PCT, string.Empty);
            strDic.Add(KEY_EXTRA_PCT, strValue);
            obj.GetFieldUnescape(ref strCol[15], KEY_EXTRA_PCT, string.Empty);
            obj.GetField(ref _ExtraPct, KEY_EXTRA_PCT, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ITEM_ID_1, string.Empty);
            strDic.Add(KEY_ITEM_ID_1, strValue);
            obj.GetFieldUnescape(ref strCol[16], KEY_ITEM_ID_1, string.Empty);
            // Item pairs fill strCol alternately from slot 16: item n's id goes to slot 14 + 2n
            // and its count to slot 15 + 2n, while the arrays use index n - 1. For item 3 that is
            // strCol[20], strCol[21], _ItemId[2] and _ItemNum[2].
            obj.GetField(ref _ItemId[0], KEY_ITEM_ID_1, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ITEM_NUM_1, string.Empty);
            strDic.Add(KEY_ITEM_NUM_1, strValue);
            obj.GetFieldUnescape(ref strCol[17], KEY_ITEM_NUM_1, string.Empty);
            obj.GetField(ref _ItemNum[0], KEY_ITEM_NUM_1, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ITEM_ID_2, string.Empty);
            strDic.Add(KEY_ITEM_ID_2, strValue);
            obj.GetFieldUnescape(ref strCol[18], KEY_ITEM_ID_2, string.Empty);
            obj.GetField(ref _ItemId[1], KEY_ITEM_ID_2, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ITEM_NUM_2, string.Empty);
            strDic.Add(KEY_ITEM_NUM_2, strValue);
            obj.GetFieldUnescape(ref strCol[19], KEY_ITEM_NUM_2, string.Empty);
            obj.GetField(ref _ItemNum[1], KEY_ITEM_NUM_2, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ITEM_ID_3, string.Empty);
            strDic.Add(KEY_ITEM_ID_3, strValue);
            obj.GetFieldUnescape(ref strCol[20], KEY_ITEM_ID_3, string.Empty);
            obj.GetField(ref _ItemId[2], KEY_ITEM_ID_3, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ITEM_NUM_3, string.Empty);
            strDic.Add(KEY_ITEM_NUM_3, strValue);
            obj.GetFieldUnescape(ref strCol[21], KEY_ITEM_NUM_3, string.Empty);
            obj.GetField(ref _ItemNum[2], KEY_ITEM_NUM_3, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ITEM_ID_4, string.Empty);
            strDic.Add(KEY_ITEM_ID_4, strValue);
            obj.GetFieldUnescape(ref strCol[22], KEY_ITEM_ID_4, string.Empty);
            obj.GetField(ref _ItemId[3], KEY_ITEM_ID_4, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ITEM_NUM_4, string.Empty);
            strDic.Add(KEY_ITEM_NUM_4, strValue);
            obj.GetFieldUnescape(ref strCol[23], KEY_ITEM_NUM_4, string.Empty);
            obj.GetField(ref _ItemNum[3], KEY_ITEM_NUM_4, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ITEM_ID_5, string.Empty);
            strDic.Add(KEY_ITEM_ID_5, strValue);
            obj.GetFieldUnescape(ref strCol[24], KEY_ITEM_ID_5, string.Empty);
            obj.GetField(ref _ItemId[4], KEY_ITEM_ID_5, null);
            strValue = string.Empty;
            obj.GetFieldUnescape(ref strValue, KEY_ITEM_NUM_5, string.Empty);
            strDic.Add(KEY_ITEM_NUM_5, strValue);
            obj.GetFieldUnescape(ref strCol[25], KEY_ITEM_NUM_5, string.Empty);
            // Item 5 ends at strCol[25], the last of the 26 slots.
            obj.GetField(ref _ItemNum[4], KEY_ITEM_NUM_5, null);


        }

        /// <summary>
        /// Dictionary.TryGetValue sets value to null on a miss, so an unknown key returns null, not
        /// the empty string the variable starts with.
        /// </summary>
        public string GetValue(string key)
        {
            string value = string.Empty;
            strDic.TryGetValue(key, out value);
            return value;
        }


    }

    /// <summary>
    /// Slot numbers into Entry.strCol, in the same order Load fills them; MAX_RECORD is the slot
    /// count, 26.
    /// </summary>
    public enum _ID
    {
        /// <summary>
        /// Lies outside the 0 to 25 slot range and is never used as a strCol index in Load.
        /// </summary>
        INVLAID_INDEX = -1,

        ID_ID = 0,
        ID_NAME = 1,
        ID_ICON = 2,
        ID_TITLE = 3,
        ID_DIALOG_ANIMATION = 4,
        ID_IAP_PCK_BG_BEFORE = 5,
        ID_IAP_PCK_BG_AFTER = 6,
        ID_IAP_PCK_ANIMATION = 7,
        ID_IAP_PCK_ID = 8,
        ID_CURRENCY_PCK_BG_BEFORE = 9,
        ID_CURRENCY_PCK_BG_AFTER = 10,
        ID_CURRENCY_PCK_ANIMATION = 11,
        ID_CURRENCY_PCK_TITLE = 12,
        ID_CURRENCY_ID = 13,
        ID_CURRENCY_NUM = 14,
        ID_EXTRA_PCT = 15,
        ID_ITEM_ID_1 = 16,
        ID_ITEM_NUM_1 = 17,
        ID_ITEM_ID_2 = 18,
        ID_ITEM_NUM_2 = 19,
        ID_ITEM_ID_3 = 20,
        ID_ITEM_NUM_3 = 21,
        ID_ITEM_ID_4 = 22,
        ID_ITEM_NUM_4 = 23,
        ID_ITEM_ID_5 = 24,
        ID_ITEM_NUM_5 = 25,
        MAX_RECORD = 26,
    }

    /// <summary>
    /// Returns the table's data name, sale_package, from TAB_FILE_DATA.
    /// </summary>
    public string GetInstanceFile() { return TAB_FILE_DATA; }

    /*
     * Begin - base function defines for table class(非TABLE_LOADING_CACHE状态会加载，这些是自动生成的代码).
     */
    private const string TAB_FILE_DATA = "sale_package";

    /// <summary>
    /// Rows in load order, including any row whose id repeats an earlier one.
    /// </summary>
    private List<Entry> _entries = new List<Entry>(); // 缓存所有数据
    /// <summary>
    /// Maps id to row; when ids repeat, the last row loaded wins.
    /// </summary>
    private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>(); // 缓存所有数据

    public List<Entry> entries { get { return _entries; } }

    /// <summary>
    /// Returns null when no row with that id was loaded, which includes before LoadTable runs and
    /// after a load whose text failed to parse.
    /// </summary>
    public Entry GetEntryByID(int id)  // 通过 ID 查询 Entry
    {
        Entry entry = null;
        if (_entryByID.TryGetValue(id, out entry))
        {
            return entry;
        }
        return null;
    }

    /// <summary>
    /// Clears both caches first, so a failed parse leaves the table empty rather than holding stale
    /// rows. A top-level value that is not an array throws from ZTableException.ErrorReader after
    /// the clear, also leaving it empty.
    /// </summary>
    public void LoadTable(string content) // 加载表数据文件
    {
        _entries.Clear();
        _entryByID.Clear();
        var jsonObject = LoadFromStr(content);
        if (jsonObject != null)
        {

            if (jsonObject.type != JSONObject.Type.ARRAY)
            {
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonObject.type);

            }

            // Rows are added in array order, so entries keeps the order of the source data.
            for (int i=0; i<jsonObject.Count; ++i)
            {
                var jsonEntry = jsonObject[i];
                var entry = new Entry();
                entry.Load(jsonEntry); // 解析单条记录

                // The indexer assignment replaces an earlier row with the same id instead of
                // throwing, while _entries still keeps both rows.
                _entryByID[entry.Id] = entry;
                _entries.Add(entry);
            }
        }
    }

    /// <summary>
    /// Any exception from JSONObject.Create is logged and turned into null, which LoadTable treats
    /// as an empty table.
    /// </summary>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            var json = JSONObject.Create(jsonStr, -2, false, false);
            return json;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return null;
        }
    }

}


/*
 * End
 */
