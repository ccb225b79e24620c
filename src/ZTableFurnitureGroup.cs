/*
 * Loads a JSON array of furniture group rows into Entry objects and indexes them by integer id.
 * LoadTable clears both collections, parses through LoadFromStr, rejects non-array input and has
 * each element fill a fresh Entry. Each Entry holds 31 columns: fifteen single values followed by
 * four numbered sets of select_show, show_price_type, show_price_num and show_price_desc. Those
 * sets are stored in four parallel arrays addressed by a zero-based index, so a column with suffix
 * _1 maps to index 0. Every column's raw text is also kept by position in strCol and by key for
 * GetValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ZTableFurnitureGroup : ZTableInterface
{
    /// <summary>
    /// Column keys read by Entry.Load and accepted by GetValue; each numbered key from
    /// select_show_1 to show_price_desc_4 feeds one element of the parallel arrays in Entry.
    /// </summary>
    public static readonly string KEY_ID                   = "id";
    public static readonly string KEY_NAME                 = "name";
    public static readonly string KEY_TITLE                = "title";
    public static readonly string KEY_ROOM_ID              = "room_id";
    public static readonly string KEY_IS_BASE_BUNDLE       = "is_base_bundle";
    public static readonly string KEY_IS_USE_DEFAULT       = "is_use_default";
    public static readonly string KEY_ORDER                = "order";
    public static readonly string KEY_TYPE                 = "type";
    public static readonly string KEY_PRE_FUR_GROUP        = "pre_fur_group";
    public static readonly string KEY_PRICE_TYPE           = "price_type";
    public static readonly string KEY_PRICE_NUM            = "price_num";
    public static readonly string KEY_SHOW_TYPE            = "show_type";
    public static readonly string KEY_PRICE_TYPE_DESC      = "price_type_desc";
    public static readonly string KEY_POSITION_PARAM       = "position_param";
    public static readonly string KEY_DEFAULT_SHOW         = "default_show";
    public static readonly string KEY_SELECT_SHOW_1        = "select_show_1";
    public static readonly string KEY_SHOW_PRICE_TYPE_1    = "show_price_type_1";
    public static readonly string KEY_SHOW_PRICE_NUM_1     = "show_price_num_1";
    public static readonly string KEY_SHOW_PRICE_DESC_1    = "show_price_desc_1";
    public static readonly string KEY_SELECT_SHOW_2        = "select_show_2";
    public static readonly string KEY_SHOW_PRICE_TYPE_2    = "show_price_type_2";
    public static readonly string KEY_SHOW_PRICE_NUM_2     = "show_price_num_2";
    public static readonly string KEY_SHOW_PRICE_DESC_2    = "show_price_desc_2";
    public static readonly string KEY_SELECT_SHOW_3        = "select_show_3";
    public static readonly string KEY_SHOW_PRICE_TYPE_3    = "show_price_type_3";
    public static readonly string KEY_SHOW_PRICE_NUM_3     = "show_price_num_3";
    public static readonly string KEY_SHOW_PRICE_DESC_3    = "show_price_desc_3";
    public static readonly string KEY_SELECT_SHOW_4        = "select_show_4";
    public static readonly string KEY_SHOW_PRICE_TYPE_4    = "show_price_type_4";
    public static readonly string KEY_SHOW_PRICE_NUM_4     = "show_price_num_4";
    public static readonly string KEY_SHOW_PRICE_DESC_4    = "show_price_desc_4";

    /// <summary>
    /// Column positions matching strCol slots; MAX_RECORD comes out as 31, the size of strCol. From
    /// 15 on, the slot is 15 + 4 * set + field, where set runs 0 to 3 for suffixes _1 to _4 and
    /// field is 0 select, 1 price type, 2 price num, 3 price desc; for example show_price_num_3 is
    /// 15 + 8 + 2 = 25.
    /// </summary>
    public enum _ID
    {
        // Inalid index
        INVLAID_INDEX               = -1,     // 未知
        ID_ID                       = 0,      // id
        ID_NAME                     = 1,      // name
        ID_TITLE                    = 2,      // title
        ID_ROOM_ID                  = 3,      // room_id
        ID_IS_BASE_BUNDLE           = 4,      // is_base_bundle
        ID_IS_USE_DEFAULT           = 5,      // is_use_default
        ID_ORDER                    = 6,      // order
        ID_TYPE                     = 7,      // type
        ID_PRE_FUR_GROUP            = 8,      // pre_fur_group
        ID_PRICE_TYPE               = 9,      // price_type
        ID_PRICE_NUM                = 10,      // price_num
        ID_SHOW_TYPE                = 11,      // show_type
        ID_PRICE_TYPE_DESC          = 12,      // price_type_desc
        ID_POSITION_PARAM           = 13,      // position_param
        ID_DEFAULT_SHOW             = 14,      // default_show
        ID_SELECT_SHOW_1            = 15,      // select_show_1
        ID_SHOW_PRICE_TYPE_1        = 16,      // show_price_type_1
        ID_SHOW_PRICE_NUM_1         = 17,      // show_price_num_1
        ID_SHOW_PRICE_DESC_1        = 18,      // show_price_desc_1
        ID_SELECT_SHOW_2            = 19,      // select_show_2
        ID_SHOW_PRICE_TYPE_2        = 20,      // show_price_type_2
        ID_SHOW_PRICE_NUM_2         = 21,      // show_price_num_2
        ID_SHOW_PRICE_DESC_2        = 22,      // show_price_desc_2
        ID_SELECT_SHOW_3            = 23,      // select_show_3
        ID_SHOW_PRICE_TYPE_3        = 24,      // show_price_type_3
        ID_SHOW_PRICE_NUM_3         = 25,      // show_price_num_3
        ID_SHOW_PRICE_DESC_3        = 26,      // show_price_desc_3
        ID_SELECT_SHOW_4            = 27,      // select_show_4
        ID_SHOW_PRICE_TYPE_4        = 28,      // show_price_type_4
        ID_SHOW_PRICE_NUM_4         = 29,      // show_price_num_4
        ID_SHOW_PRICE_DESC_4        = 30,      // show_price_desc_4
        MAX_RECORD
    };

    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    // Table
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
       
    private const string TAB_FILE_DATA  = "furniture_group";
    /// <summary>
    /// LoadTable keeps these in step by clearing both and adding each Entry to both.
    /// </summary>
    private List<Entry> _entries        = new List<Entry>();
    private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

    public ZTableFurnitureGroup()
    {
    }

    /// <summary>
    /// Returns the constant furniture_group, which names this table's data source.
    /// </summary>
    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    /// <summary>
    /// Returns the live list in load order, not a copy; changes made through it do not reach
    /// _entryByID.
    /// </summary>
    public List<Entry> entries
    {
        get { return _entries; }
    }

    /// <summary>
    /// Returns null for an unknown id and before any LoadTable.
    /// </summary>
    public Entry GetEntryByID(int id)
    {
        Entry value = null;
        if (_entryByID.TryGetValue(id, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// Fills the table from JSON text holding an array of row objects; each row becomes one Entry
    /// through Entry.Load and is then indexed by its id.
    /// </summary>
    public void LoadTable(string content)
    {
        // A reload replaces the previous contents, and on a parse failure the table stays empty.
        _entries.Clear();
        _entryByID.Clear();

        // LoadFromStr returns null after logging any exception from JSONObject.Create, so
        // malformed input ends with no entries and only a logged message.
        JSONObject jsObj = LoadFromStr(content);
        if (jsObj != null)
        {
            // Parsable JSON that is not an array throws a ZTableException naming the type found.
            if (jsObj.type != JSONObject.Type.ARRAY)
            {
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsObj.type);
            }
            // Rows keep their array order in _entries; jsObj[i] is the i-th element of the parsed
            // array.
            for (int i = 0; i < jsObj.Count; ++i)
            {
                Entry entry = new Entry();
                entry.Load(jsObj[i]);          
                // Dictionary.Add throws on a second row with the same id, which ends the load with
                // the earlier rows kept. The duplicate ends up in neither collection, because this
                // add comes before the list add.
                _entryByID.Add(entry.Id, entry);
                _entries.Add(entry);
            }
        }
    }
    
    /// <summary>
    /// Catches every exception from parsing, logs only its message, and returns null for the caller
    /// to test.
    /// </summary>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            JSONObject obj = JSONObject.Create(jsonStr);
            return obj;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return null;
        }
    }
      
    /// <summary>
    /// The entry class
    /// </summary>
    public class Entry
    {
        /// <summary>
        /// Each count is 4, the length of the matching array below; the index getters check against
        /// the same bound of 4.
        /// </summary>
        readonly public int _SelectShowCount        = 4;
        readonly public int _ShowPriceTypeCount     = 4;
        readonly public int _ShowPriceNumCount      = 4;
        readonly public int _ShowPriceDescCount     = 4;

        /// <summary>
        /// Typed columns filled only by Load; the integer ones are 0 on a new Entry until Load
        /// runs.
        /// </summary>
        private int _Id;                // id
        private string _Name;           // name
        private string _Title;          // title
        private int _RoomId;            // room_id
        private int _IsBaseBundle;      // is_base_bundle
        private int _IsUseDefault;      // is_use_default
        private int _Order;             // order
        private int _Type;              // type
        private int _PreFurGroup;       // pre_fur_group
        private int _PriceType;         // price_type
        private int _PriceNum;          // price_num
        private int _ShowType;          // show_type
        private string _PriceTypeDesc;      // price_type_desc
        private string _PositionParam;      // position_param
        private int _DefaultShow;       // default_show
        /// <summary>
        /// Parallel arrays for the four numbered column sets: element k of each comes from the keys
        /// with suffix k + 1, so index 2 holds select_show_3, show_price_type_3, show_price_num_3
        /// and show_price_desc_3.
        /// </summary>
        private int [] _SelectShow = new int [4];       // select_show_1   
        private int [] _ShowPriceType = new int [4];       // show_price_type_1   
        private int [] _ShowPriceNum = new int [4];       // show_price_num_1   
        /// <summary>
        /// String elements start as null, while the elements of the int arrays start as 0.
        /// </summary>
        private string [] _ShowPriceDesc = new string [4];       // show_price_desc_1   

        /// <summary>
        /// Raw column text by _ID position: 31 slots after Load, null before Load runs.
        /// </summary>
        public string[] strCol;
        private Dictionary<string, string> strDic; // 用于存储源字符串

        public int Id                                   { get { return _Id; } } 
        public string Name                              { get { return _Name; } } 
        public string Title                             { get { return _Title; } } 
        public int RoomId                               { get { return _RoomId; } } 
        public int IsBaseBundle                         { get { return _IsBaseBundle; } } 
        public int IsUseDefault                         { get { return _IsUseDefault; } } 
        public int Order                                { get { return _Order; } } 
        public int Type                                 { get { return _Type; } } 
        public int PreFurGroup                          { get { return _PreFurGroup; } } 
        public int PriceType                            { get { return _PriceType; } } 
        public int PriceNum                             { get { return _PriceNum; } } 
        public int ShowType                             { get { return _ShowType; } } 
        public string PriceTypeDesc                     { get { return _PriceTypeDesc; } } 
        public string PositionParam                     { get { return _PositionParam; } } 
        public int DefaultShow                          { get { return _DefaultShow; } } 
        /// <summary>
        /// Zero-based: index 0 returns select_show_1 and index 3 returns select_show_4. Any index
        /// outside 0 to 3 returns -1, which looks the same as a stored value of -1.
        /// </summary>
        public int GetSelectShowByIndex(int idx)        
        { 
            if(idx >= 0 && idx < 4)
            {
                return _SelectShow[idx];
            }
            return -1;
        }
        /// <summary>
        /// Same bounds as GetSelectShowByIndex: GetShowPriceTypeByIndex(1) gives show_price_type_2,
        /// and any index below 0 or above 3 gives -1.
        /// </summary>
        public int GetShowPriceTypeByIndex(int idx)        
        { 
            if(idx >= 0 && idx < 4)
            {
                return _ShowPriceType[idx];
            }
            return -1;
        }
        /// <summary>
        /// Index k gives show_price_num_(k + 1); an out-of-range index returns -1.
        /// </summary>
        public int GetShowPriceNumByIndex(int idx)        
        { 
            if(idx >= 0 && idx < 4)
            {
                return _ShowPriceNum[idx];
            }
            return -1;
        }
        /// <summary>
        /// Out of range returns string.Empty rather than -1; an in-range index returns whatever
        /// Load stored in that element.
        /// </summary>
        public string GetShowPriceDescByIndex(int idx)        
        { 
            if(idx >= 0 && idx < 4)
            {
                return _ShowPriceDesc[idx];
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the entry from one JSON array element. Every column goes through the same three
        /// reads: its unescaped text into strDic under its key, the same text into its strCol slot,
        /// and then the typed field. The typed read uses GetField for ints and for the price desc
        /// array, and GetFieldUnescape for the other strings.
        /// </summary>
        public void Load(JSONObject obj)
        {
            // 初始化字符串数组
            strCol = new string[31];
            // The array size and this loop's bound are both 31, the count of _ID positions from
            // ID_ID to ID_SHOW_PRICE_DESC_4. A new column needs both raised together, plus the
            // strCol index it is written to.
            int i;
            for(i = 0; i < 31; ++i)
            {
                strCol[i] = string.Empty;
            }

            // 初始化字典
            strDic = new Dictionary<string, string>();

            string tmpStr = string.Empty;

            // id
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_ID, string.Empty);
            // strDic keys are unique per Load, because the dictionary is recreated above and each
            // key constant is added once; a repeated key would make Add throw.
            strDic.Add(ZTableFurnitureGroup.KEY_ID, tmpStr);
            obj.GetFieldUnescape(ref strCol[0], ZTableFurnitureGroup.KEY_ID, string.Empty);
            // LoadTable uses id as the dictionary key, so it must be unique across rows.
            obj.GetField(ref _Id, ZTableFurnitureGroup.KEY_ID);
            
            // name
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_NAME, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_NAME, tmpStr);
            obj.GetFieldUnescape(ref strCol[1], ZTableFurnitureGroup.KEY_NAME, string.Empty);
            // String columns use GetFieldUnescape for the typed read too, the same call that fills
            // strDic and strCol.
            obj.GetFieldUnescape(ref _Name, ZTableFurnitureGroup.KEY_NAME, string.Empty);
            
            // title
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_TITLE, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_TITLE, tmpStr);
            obj.GetFieldUnescape(ref strCol[2], ZTableFurnitureGroup.KEY_TITLE, string.Empty);
            obj.GetFieldUnescape(ref _Title, ZTableFurnitureGroup.KEY_TITLE, string.Empty);
            
            // room_id
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_ROOM_ID, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_ROOM_ID, tmpStr);
            obj.GetFieldUnescape(ref strCol[3], ZTableFurnitureGroup.KEY_ROOM_ID, string.Empty);
            // room_id and the integer columns after it, up to default_show, take the int overload
            // of GetField.
            obj.GetField(ref _RoomId, ZTableFurnitureGroup.KEY_ROOM_ID);
            
            // is_base_bundle
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_IS_BASE_BUNDLE, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_IS_BASE_BUNDLE, tmpStr);
            obj.GetFieldUnescape(ref strCol[4], ZTableFurnitureGroup.KEY_IS_BASE_BUNDLE, string.Empty);
            obj.GetField(ref _IsBaseBundle, ZTableFurnitureGroup.KEY_IS_BASE_BUNDLE);
            
            // is_use_default
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_IS_USE_DEFAULT, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_IS_USE_DEFAULT, tmpStr);
            obj.GetFieldUnescape(ref strCol[5], ZTableFurnitureGroup.KEY_IS_USE_DEFAULT, string.Empty);
            obj.GetField(ref _IsUseDefault, ZTableFurnitureGroup.KEY_IS_USE_DEFAULT);
            
            // order
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_ORDER, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_ORDER, tmpStr);
            obj.GetFieldUnescape(ref strCol[6], ZTableFurnitureGroup.KEY_ORDER, string.Empty);
            // order, like every int column, is kept both as raw text in strCol[6] and strDic and
            // as the parsed number in _Order.
            obj.GetField(ref _Order, ZTableFurnitureGroup.KEY_ORDER);
            
            // type
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_TYPE, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_TYPE, tmpStr);
            obj.GetFieldUnescape(ref strCol[7], ZTableFurnitureGroup.KEY_TYPE, string.Empty);
            obj.GetField(ref _Type, ZTableFurnitureGroup.KEY_TYPE);
            
            // pre_fur_group
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_PRE_FUR_GROUP, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_PRE_FUR_GROUP, tmpStr);
            obj.GetFieldUnescape(ref strCol[8], ZTableFurnitureGroup.KEY_PRE_FUR_GROUP, string.Empty);
            // pre_fur_group goes to strCol[8], matching ID_PRE_FUR_GROUP = 8; each section's
            // strCol index must equal its _ID value.
            obj.GetField(ref _PreFurGroup, ZTableFurnitureGroup.KEY_PRE_FUR_GROUP);
            
            // price_type
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_PRICE_TYPE, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_PRICE_TYPE, tmpStr);
            obj.GetFieldUnescape(ref strCol[9], ZTableFurnitureGroup.KEY_PRICE_TYPE, string.Empty);
            obj.GetField(ref _PriceType, ZTableFurnitureGroup.KEY_PRICE_TYPE);
            
            // price_num
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_PRICE_NUM, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_PRICE_NUM, tmpStr);
            obj.GetFieldUnescape(ref strCol[10], ZTableFurnitureGroup.KEY_PRICE_NUM, string.Empty);
            // price_num sits next to price_type at slots 9 and 10; the numbered show_price columns
            // are separate values held in the arrays.
            obj.GetField(ref _PriceNum, ZTableFurnitureGroup.KEY_PRICE_NUM);
            
            // show_type
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_TYPE, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_TYPE, tmpStr);
            obj.GetFieldUnescape(ref strCol[11], ZTableFurnitureGroup.KEY_SHOW_TYPE, string.Empty);
            obj.GetField(ref _ShowType, ZTableFurnitureGroup.KEY_SHOW_TYPE);
            
            // price_type_desc
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_PRICE_TYPE_DESC, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_PRICE_TYPE_DESC, tmpStr);
            obj.GetFieldUnescape(ref strCol[12], ZTableFurnitureGroup.KEY_PRICE_TYPE_DESC, string.Empty);
            // price_type_desc and position_param are the two single string columns after title, at
            // slots 12 and 13.
            obj.GetFieldUnescape(ref _PriceTypeDesc, ZTableFurnitureGroup.KEY_PRICE_TYPE_DESC, string.Empty);
            
            // position_param
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_POSITION_PARAM, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_POSITION_PARAM, tmpStr);
            obj.GetFieldUnescape(ref strCol[13], ZTableFurnitureGroup.KEY_POSITION_PARAM, string.Empty);
            obj.GetFieldUnescape(ref _PositionParam, ZTableFurnitureGroup.KEY_POSITION_PARAM, string.Empty);
            
            // default_show
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_DEFAULT_SHOW, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_DEFAULT_SHOW, tmpStr);
            obj.GetFieldUnescape(ref strCol[14], ZTableFurnitureGroup.KEY_DEFAULT_SHOW, string.Empty);
            // default_show at slot 14 is the last single column; the four numbered sets begin at
            // slot 15.
            obj.GetField(ref _DefaultShow, ZTableFurnitureGroup.KEY_DEFAULT_SHOW);
            
            // select_show_1
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SELECT_SHOW_1, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SELECT_SHOW_1, tmpStr);
            obj.GetFieldUnescape(ref strCol[15], ZTableFurnitureGroup.KEY_SELECT_SHOW_1, string.Empty);
            // Set 1 lands in element 0 of each array and in slots 15 (select), 16 (price type), 17
            // (price num) and 18 (price desc).
            obj.GetField(ref _SelectShow[0], ZTableFurnitureGroup.KEY_SELECT_SHOW_1);
            
            // show_price_type_1
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_1, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_1, tmpStr);
            obj.GetFieldUnescape(ref strCol[16], ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_1, string.Empty);
            obj.GetField(ref _ShowPriceType[0], ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_1);
            
            // show_price_num_1
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_1, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_1, tmpStr);
            obj.GetFieldUnescape(ref strCol[17], ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_1, string.Empty);
            obj.GetField(ref _ShowPriceNum[0], ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_1);
            
            // show_price_desc_1
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_1, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_1, tmpStr);
            obj.GetFieldUnescape(ref strCol[18], ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_1, string.Empty);
            // The price desc columns are strings but are read with GetField, not the
            // GetFieldUnescape call used for the other typed string fields.
            obj.GetField(ref _ShowPriceDesc[0], ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_1);
            
            // select_show_2
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SELECT_SHOW_2, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SELECT_SHOW_2, tmpStr);
            obj.GetFieldUnescape(ref strCol[19], ZTableFurnitureGroup.KEY_SELECT_SHOW_2, string.Empty);
            // Set 2 uses array element 1 and slots 19 to 22, that is 15 + 4 * 1 + field.
            obj.GetField(ref _SelectShow[1], ZTableFurnitureGroup.KEY_SELECT_SHOW_2);
            
            // show_price_type_2
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_2, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_2, tmpStr);
            obj.GetFieldUnescape(ref strCol[20], ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_2, string.Empty);
            obj.GetField(ref _ShowPriceType[1], ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_2);
            
            // show_price_num_2
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_2, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_2, tmpStr);
            obj.GetFieldUnescape(ref strCol[21], ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_2, string.Empty);
            obj.GetField(ref _ShowPriceNum[1], ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_2);
            
            // show_price_desc_2
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_2, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_2, tmpStr);
            obj.GetFieldUnescape(ref strCol[22], ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_2, string.Empty);
            obj.GetField(ref _ShowPriceDesc[1], ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_2);
            
            // select_show_3
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SELECT_SHOW_3, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SELECT_SHOW_3, tmpStr);
            obj.GetFieldUnescape(ref strCol[23], ZTableFurnitureGroup.KEY_SELECT_SHOW_3, string.Empty);
            // Set 3 uses element 2 and slots 23 to 26.
            obj.GetField(ref _SelectShow[2], ZTableFurnitureGroup.KEY_SELECT_SHOW_3);
            
            // show_price_type_3
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_3, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_3, tmpStr);
            obj.GetFieldUnescape(ref strCol[24], ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_3, string.Empty);
            // show_price_type_3 is slot 24 (15 + 4 * 2 + 1) and element 2 of _ShowPriceType.
            obj.GetField(ref _ShowPriceType[2], ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_3);
            
            // show_price_num_3
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_3, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_3, tmpStr);
            obj.GetFieldUnescape(ref strCol[25], ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_3, string.Empty);
            obj.GetField(ref _ShowPriceNum[2], ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_3);
            
            // show_price_desc_3
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_3, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_3, tmpStr);
            obj.GetFieldUnescape(ref strCol[26], ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_3, string.Empty);
            obj.GetField(ref _ShowPriceDesc[2], ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_3);
            
            // select_show_4
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SELECT_SHOW_4, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SELECT_SHOW_4, tmpStr);
            obj.GetFieldUnescape(ref strCol[27], ZTableFurnitureGroup.KEY_SELECT_SHOW_4, string.Empty);
            // Set 4 uses element 3 and slots 27 to 30; slot 30 is the last strCol index and the
            // last _ID position before MAX_RECORD.
            obj.GetField(ref _SelectShow[3], ZTableFurnitureGroup.KEY_SELECT_SHOW_4);
            
            // show_price_type_4
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_4, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_4, tmpStr);
            obj.GetFieldUnescape(ref strCol[28], ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_4, string.Empty);
            obj.GetField(ref _ShowPriceType[3], ZTableFurnitureGroup.KEY_SHOW_PRICE_TYPE_4);
            
            // show_price_num_4
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_4, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_4, tmpStr);
            obj.GetFieldUnescape(ref strCol[29], ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_4, string.Empty);
            obj.GetField(ref _ShowPriceNum[3], ZTableFurnitureGroup.KEY_SHOW_PRICE_NUM_4);
            
            // show_price_desc_4
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_4, string.Empty);
            strDic.Add(ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_4, tmpStr);
            obj.GetFieldUnescape(ref strCol[30], ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_4, string.Empty);
            // After this read, each of the 31 keys has one entry in strDic.
            obj.GetField(ref _ShowPriceDesc[3], ZTableFurnitureGroup.KEY_SHOW_PRICE_DESC_4);
            


        }

        /// <summary>
        /// Requires a prior Load, which creates strDic. The key must be one of the KEY_ constant
        /// strings, for instance "show_price_num_2"; any other key gives null, since TryGetValue
        /// replaces the string.Empty start value with the default on a miss.
        /// </summary>
        public string GetValue(string key)
        {
            string value = string.Empty;
            strDic.TryGetValue(key, out value);
            return value;
        }
    }
}
