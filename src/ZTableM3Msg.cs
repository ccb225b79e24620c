using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// M3消息表实现类
/// </summary>
[System.Serializable]
public class ZTableM3Msg : ZTableInterface
{

    #region 全球属性变量

    /// <summary>
    /// Base name of the source table file for this class, returned by GetInstanceFile.
    /// </summary>
    private const string TAB_FILE_DATA = "m3_msg";
    #endregion

    #region 实现对表的初始化

    /// <summary>
    /// 少用构造函数，使用初始化函数
    /// </summary>
    public ZTableM3Msg()
    {
    }

    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    /// <summary>
    /// Holds the records in source array order, kept in step with _entryByID because both are
    /// filled in the same loop.
    /// </summary>
    private List<Entry> _entries = new List<Entry>();

    // for those client interested and willing to override our data structures
    /// <summary>
    /// M3 消息容器条目
    /// 
    /// 返回条目容器
    /// </summary>
    public List<Entry> entries { get { return _entries; } }

    /// <summary>
    /// Keyed by the raw id string using the default ordinal, case-sensitive comparison. A row with
    /// no id field is stored under the empty string, so a second such row collides with it.
    /// </summary>
    private Dictionary<string, Entry> _entryByID = new Dictionary<string, Entry>();

    // lookup interface for value entry with id
    /// <summary>
    /// 获取条目
    /// </summary>
    /// <returns>The entry 根据索引.</returns>
    /// <param name="id">索引</param>
    public Entry GetEntryByID(string id)
    {
        // A missing id returns null, not an exception.
        Entry entry = null;
        if (_entryByID.TryGetValue(id, out entry))
        {
            return entry;
        }
        else
            return null;
    }
    /// <summary>
    /// 实现对表源的加载
    /// </summary>
    /// <param name="content">json数据内容</param>
    public void LoadTable(string content)
    {
        // Both containers are cleared before parsing. A bad reload therefore leaves the table
        // empty rather than stale.
        _entries.Clear();
        _entryByID.Clear();
        // A parse failure is logged inside LoadFromStr and comes back as null. The load then ends
        // quietly with zero entries.
        JSONObject jsonEntryList = LoadFromStr(content);
        if (jsonEntryList != null)
        {
            // Any root that is not an array throws. The containers were already cleared above.
            if (jsonEntryList.type != JSONObject.Type.ARRAY)
            {
                //Error
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonEntryList.type);
            }
            //entryJson时每一个记录
            for (int i = 0; i < jsonEntryList.Count; i++)
            {
                Entry entry = new Entry();
                entry.Load(jsonEntryList[i]);
                // Add throws on a repeated Id. Entries added before that row remain, and later
                // rows are not loaded.
                _entryByID.Add(entry.Id, entry);
                _entries.Add(entry);
            }
        }
    }

    /// <summary>
    /// 进行Json字符串解析
    /// </summary>
    /// <param name="jsonStr"></param>
    /// <returns></returns>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            // Exceptions from JSONObject.Create are swallowed here; only the message is logged.
            JSONObject obj = JSONObject.Create(jsonStr, -2, false, false);

            return obj;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }

        return null;
    }

    #endregion

    // Define long string as static var avoid pass string value cost each time call this function
    /// <summary>
    /// 定义数据表中的关键字
    /// </summary>
    public static readonly string KEY_ID = "id";
    /// <summary>
    /// The KEY_THREE
    /// </summary>
    public static readonly string KEY_THREE = "three";
    /// <summary>
    /// The KEY_CROSS_STYLE
    /// </summary>
    public static readonly string KEY_CROSS_STYLE = "cross_style";
    /// <summary>
    /// The KEY_L_STYLE
    /// </summary>
    public static readonly string KEY_L_STYLE = "l_style";
    /// <summary>
    /// The KEY_T_STYLE
    /// </summary>
    public static readonly string KEY_T_STYLE = "t_style";
    /// <summary>
    /// The KEY_FOUR_ONE_LINE_V
    /// </summary>
    public static readonly string KEY_FOUR_ONE_LINE_V = "four_one_line_v";
    /// <summary>
    /// The KEY_FOUR_ONE_LINE_H
    /// </summary>
    public static readonly string KEY_FOUR_ONE_LINE_H = "four_one_line_h";
    /// <summary>
    /// The KEY_FIVE_ONE_LINE
    /// </summary>
    public static readonly string KEY_FIVE_ONE_LINE = "five_one_line";
    /// <summary>
    /// The KEY_SQUARE
    /// </summary>
    public static readonly string KEY_SQUARE = "square";
    /// <summary>
    /// The KEY_OTHER_LEVEL_NOTIFY
    /// </summary>
    public static readonly string KEY_OTHER_LEVEL_NOTIFY = "other_level_notify";
    /// <summary>
    /// The KEY_OBJECT_LEVEL_ERASE
    /// </summary>
    public static readonly string KEY_OBJECT_LEVEL_ERASE = "object_level_erase";
    /// <summary>
    /// The KEY_NEIGHBOR_NOTIFY
    /// </summary>
    public static readonly string KEY_NEIGHBOR_NOTIFY = "neighbor_notify";
    /// <summary>
    /// The KEY_TRIGGER
    /// </summary>
    public static readonly string KEY_TRIGGER = "trigger";
    /// <summary>
    /// The KEY_LINE_ERASE
    /// </summary>
    public static readonly string KEY_LINE_ERASE = "line_erase";
    /// <summary>
    /// The KEY_BOMB_ERASE
    /// </summary>
    public static readonly string KEY_BOMB_ERASE = "bomb_erase";
    /// <summary>
    /// The KEY_SAME_COLOR_ERASE
    /// </summary>
    public static readonly string KEY_SAME_COLOR_ERASE = "same_color_erase";
    /// <summary>
    /// The KEY_SQUARE_ERASE
    /// </summary>
    public static readonly string KEY_SQUARE_ERASE = "square_erase";
    /// <summary>
    /// The KEY_ROCKET_ERASE
    /// </summary>
    public static readonly string KEY_ROCKET_ERASE = "rocket_erase";
    /// <summary>
    /// The KEY_SPADE_ITEM_NORMAL
    /// </summary>
    public static readonly string KEY_SPADE_ITEM_NORMAL = "spade_item_normal";
    /// <summary>
    /// The KEY_DOUBLE_TAP
    /// </summary>
    public static readonly string KEY_DOUBLE_TAP = "double_tap";
    /// <summary>
    /// The KEY_CREATE_JAM
    /// </summary>
    public static readonly string KEY_CREATE_JAM = "create_jam";
    /// <summary>
    /// The KEY_SPADE_TAP
    /// </summary>
    public static readonly string KEY_SPADE_TAP = "spade_tap";
    /// <summary>
    /// The KEY_BONUS_TIME
    /// </summary>
    public static readonly string KEY_BONUS_TIME = "bonus_time";
    /// <summary>
    /// The KEY_BOOMSET_TAP
    /// </summary>
    public static readonly string KEY_BOOMSET_TAP = "boomset_tap";
    /// <summary>
    /// The KEY_ENERGY_BOMB
    /// </summary>
    public static readonly string KEY_ENERGY_BOMB = "energy_bomb";
    /// <summary>
    /// The KEY_SQUARE_LINE_H
    /// </summary>
    public static readonly string KEY_SQUARE_LINE_H = "square_line_h";
    /// <summary>
    /// The KEY_SQUARE_LINE_V
    /// </summary>
    public static readonly string KEY_SQUARE_LINE_V = "square_line_v";
    /// <summary>
    /// The KEY_SQUARE_BOMB
    /// </summary>
    public static readonly string KEY_SQUARE_BOMB = "square_bomb";
	/// <summary>
	/// The KEY_MAGIC_TURN_LINE
	/// </summary>
	public static readonly string KEY_MAGIC_TURN_LINE = "magic_turn_line";
	/// <summary>
	/// The KEY_MAGIC_TURN_BOMB
	/// </summary>
	public static readonly string KEY_MAGIC_TURN_BOMB = "magic_turn_bomb";
	/// <summary>
	/// The KEY_MAGIC_TURN_SQUARE
	/// </summary>
	public static readonly string KEY_MAGIC_TURN_SQUARE = "magic_turn_square";

    #region Entry Class

    //Entry,对应后台的每一个目标属性
    /// <summary>
    /// M3 Entry 
    /// </summary>
    public class Entry
    {
        #region 实现表源的获取

        /// <summary>
        /// m3_msg对象的索引(ID:0)
        /// </summary>
        private string _Id;
        /// <summary>
        /// m3_msg对象的索引(ID:1)
        /// </summary>
        private string _Three;
        /// <summary>
        /// m3_msg对象的索引(ID:2)
        /// </summary>
        private string _CrossStyle;
        /// <summary>
        /// m3_msg对象的索引(ID:3)
        /// </summary>
        private string _LStyle;
        /// <summary>
        /// m3_msg对象的索引(ID:4)
        /// </summary>
        private string _TStyle;
        /// <summary>
        /// m3_msg对象的索引(ID:5)
        /// </summary>
        private string _FourOneLineV;
        /// <summary>
        /// m3_msg对象的索引(ID:6)
        /// </summary>
        private string _FourOneLineH;
        /// <summary>
        /// m3_msg对象的索引(ID:7)
        /// </summary>
        private string _FiveOneLine;
        /// <summary>
        /// m3_msg对象的索引(ID:8)
        /// </summary>
        private string _Square;
        /// <summary>
        /// m3_msg对象的索引(ID:9)
        /// </summary>
        private string _OtherLevelNotify;
        /// <summary>
        /// m3_msg对象的索引(ID:10)
        /// </summary>
        private string _ObjectLevelErase;
        /// <summary>
        /// m3_msg对象的索引(ID:11)
        /// </summary>
        private string _NeighborNotify;
        /// <summary>
        /// m3_msg对象的索引(ID:12)
        /// </summary>
        private string _Trigger;
        /// <summary>
        /// m3_msg对象的索引(ID:13)
        /// </summary>
        private string _LineErase;
        /// <summary>
        /// m3_msg对象的索引(ID:14)
        /// </summary>
        private string _BombErase;
        /// <summary>
        /// m3_msg对象的索引(ID:15)
        /// </summary>
        private string _SameColorErase;
        /// <summary>
        /// m3_msg对象的索引(ID:16)
        /// </summary>
        private string _SquareErase;
        /// <summary>
        /// m3_msg对象的索引(ID:17)
        /// </summary>
        private string _RocketErase;
        /// <summary>
        /// m3_msg对象的索引(ID:18)
        /// </summary>
        private string _SpadeItemNormal;
        /// <summary>
        /// m3_msg对象的索引(ID:19)
        /// </summary>
        private string _DoubleTap;
        /// <summary>
        /// m3_msg对象的索引(ID:20)
        /// </summary>
        private string _CreateJam;
        /// <summary>
        /// m3_msg对象的索引(ID:21)
        /// </summary>
        private string _SpadeTap;
        /// <summary>
        /// m3_msg对象的索引(ID:22)
        /// </summary>
        private string _BonusTime;
        /// <summary>
        /// m3_msg对象的索引(ID:23)
        /// </summary>
        private string _BoomsetTap;
        /// <summary>
        /// m3_msg对象的索引(ID:24)
        /// </summary>
        private string _EnergyBomb;
        /// <summary>
        /// m3_msg对象的索引(ID:25)
        /// </summary>
        private string _SquareLineH;
        /// <summary>
        /// m3_msg对象的索引(ID:26)
        /// </summary>
        private string _SquareLineV;
        /// <summary>
        /// m3_msg对象的索引(ID:27)
        /// </summary>
        private string _SquareBomb;


		/// <summary>
		/// These three fields are columns 28 to 30. The _ID enum must keep matching values so that
		/// strCol has slots for them.
		/// </summary>
		private string _MagicTurnLine;
		private string _MagicTurnBomb;
		private string _MagicTurnSquare;

        /// <summary>
        /// 定义每一行的记录，表示第几行的记录
        /// </summary>
        public string[] strCol = null;
        /// <summary>
        /// 存储表中的字典,包含所有的字段
        /// </summary>
        private Dictionary<string, string> strDic = null;



        #region 字段(ID:0)(Can not set Id)

        public string Id { get { return _Id; } }

        #endregion

        #region 字段(ID:1)(Can not set Three)

        public string Three { get { return _Three; } }

        #endregion

        #region 字段(ID:2)(Can not set CrossStyle)

        public string CrossStyle { get { return _CrossStyle; } }

        #endregion

        #region 字段(ID:3)(Can not set LStyle)

        public string LStyle { get { return _LStyle; } }

        #endregion

        #region 字段(ID:4)(Can not set TStyle)

        public string TStyle { get { return _TStyle; } }

        #endregion

        #region 字段(ID:5)(Can not set FourOneLineV)

        public string FourOneLineV { get { return _FourOneLineV; } }

        #endregion

        #region 字段(ID:6)(Can not set FourOneLineH)

        public string FourOneLineH { get { return _FourOneLineH; } }

        #endregion

        #region 字段(ID:7)(Can not set FiveOneLine)

        public string FiveOneLine { get { return _FiveOneLine; } }

        #endregion

        #region 字段(ID:8)(Can not set Square)

        public string Square { get { return _Square; } }

        #endregion

        #region 字段(ID:9)(Can not set OtherLevelNotify)

        public string OtherLevelNotify { get { return _OtherLevelNotify; } }

        #endregion

        #region 字段(ID:10)(Can not set ObjectLevelErase)

        public string ObjectLevelErase { get { return _ObjectLevelErase; } }

        #endregion

        #region 字段(ID:11)(Can not set NeighborNotify)

        public string NeighborNotify { get { return _NeighborNotify; } }

        #endregion

        #region 字段(ID:12)(Can not set Trigger)

        public string Trigger { get { return _Trigger; } }

        #endregion

        #region 字段(ID:13)(Can not set LineErase)

        public string LineErase { get { return _LineErase; } }

        #endregion

        #region 字段(ID:14)(Can not set BombErase)

        public string BombErase { get { return _BombErase; } }

        #endregion

        #region 字段(ID:15)(Can not set SameColorErase)

        public string SameColorErase { get { return _SameColorErase; } }

        #endregion

        #region 字段(ID:16)(Can not set SquareErase)

        public string SquareErase { get { return _SquareErase; } }

        #endregion

        #region 字段(ID:17)(Can not set RocketErase)

        public string RocketErase { get { return _RocketErase; } }

        #endregion

        #region 字段(ID:18)(Can not set SpadeItemNormal)

        public string SpadeItemNormal { get { return _SpadeItemNormal; } }

        #endregion

        #region 字段(ID:19)(Can not set DoubleTap)

        public string DoubleTap { get { return _DoubleTap; } }

        #endregion

        #region 字段(ID:20)(Can not set CreateJam)

        public string CreateJam { get { return _CreateJam; } }

        #endregion

        #region 字段(ID:21)(Can not set SpadeTap)

        public string SpadeTap { get { return _SpadeTap; } }

        #endregion

        #region 字段(ID:22)(Can not set BonusTime)

        public string BonusTime { get { return _BonusTime; } }

        #endregion

        #region 字段(ID:23)(Can not set BoomsetTap)

        public string BoomsetTap { get { return _BoomsetTap; } }

        #endregion

        #region 字段(ID:24)(Can not set EnergyBomb)

        public string EnergyBomb { get { return _EnergyBomb; } }

        #endregion

        #region 字段(ID:25)(Can not set SquareLineH)

        public string SquareLineH { get { return _SquareLineH; } }

        #endregion

        #region 字段(ID:26)(Can not set SquareLineV)

        public string SquareLineV { get { return _SquareLineV; } }

        #endregion

        #region 字段(ID:27)(Can not set SquareBomb)

        public string SquareBomb { get { return _SquareBomb; } }

		#region 字段(ID:28)(Can not set MagicTurnLine)

		public string MagicTurnLine { get { return _MagicTurnLine; } }

		#endregion

		#region 字段(ID:29)(Can not set MagicTurnBomb)

		public string MagicTurnBomb { get { return _MagicTurnBomb; } }

		#endregion
		#region 字段(ID:30)(Can not set MagicTurnSquare)

		public string MagicTurnSquare { get { return _MagicTurnSquare; } }

		#endregion
        #endregion



        #endregion
        //Entry时m3_msg文件一行的对应表中每一行的属性解析

        /// <summary>
        /// M3 表的加载规则
        /// </summary>
        /// <param name="obj"></param>
        public void Load(JSONObject obj)
        {
            #region the enum list like swich enum(for init record array)
            // 初始化strCol数组,注意：这里的记录只有B2的个数,不过这些个数与表头有关
            // strCol进行调优，优化目标数组的索引
            strCol = new string[Enum.GetValues(typeof(_ID)).Length - 2];
            // The slot count follows the enum: it has 33 members, and subtracting the two
            // sentinels gives 31 slots, indices 0 to 30. A new column needs a new enum member
            // before MAX_RECORD, or the strCol write for it goes out of range.
            for (int i = 0; i < Enum.GetValues(typeof(_ID)).Length - 2; i++)
            {
                strCol[i] = string.Empty;
            }
            // 初始化strDic字典
            strDic = new Dictionary<string, string>();

            #endregion


            string str = string.Empty;
            #region Field ID(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[0]进行赋值(enum list like swich enum)
            str = string.Empty;
            // Each column is read three times: once into strDic for key lookup, once into strCol
            // for index lookup, and once into the typed field. A missing key yields string.Empty
            // in all three.
            obj.GetFieldUnescape(ref str, KEY_ID, string.Empty);
            // Keys are distinct constants, so Add cannot throw within a record. A new column must
            // use a new key, or Add throws on the repeat.
            strDic.Add(KEY_ID, str); // 存储字段数据(Ref Field)

            // 对表的strCol[0]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_ID, string.Empty);
            // strCol indices must equal the _ID values: ID_ID = 0 here, and ID_MAGIC_TURN_SQUARE =
            // 30 at the end.
            strCol[0] = str; // 存储字段数据(Array)
            // 对表的strCol[0]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _Id, KEY_ID, string.Empty);
            #endregion

            #region Field THREE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[1]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_THREE, string.Empty);
            strDic.Add(KEY_THREE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[1]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_THREE, string.Empty);
            strCol[1] = str; // 存储字段数据(Array)
            // 对表的strCol[1]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _Three, KEY_THREE, string.Empty);
            #endregion

            #region Field CROSS_STYLE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[2]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_CROSS_STYLE, string.Empty);
            strDic.Add(KEY_CROSS_STYLE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[2]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_CROSS_STYLE, string.Empty);
            strCol[2] = str; // 存储字段数据(Array)
            // 对表的strCol[2]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _CrossStyle, KEY_CROSS_STYLE, string.Empty);
            #endregion

            #region Field L_STYLE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[3]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_L_STYLE, string.Empty);
            strDic.Add(KEY_L_STYLE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[3]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_L_STYLE, string.Empty);
            strCol[3] = str; // 存储字段数据(Array)
            // 对表的strCol[3]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _LStyle, KEY_L_STYLE, string.Empty);
            #endregion

            #region Field T_STYLE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[4]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_T_STYLE, string.Empty);
            strDic.Add(KEY_T_STYLE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[4]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_T_STYLE, string.Empty);
            strCol[4] = str; // 存储字段数据(Array)
            // 对表的strCol[4]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _TStyle, KEY_T_STYLE, string.Empty);
            #endregion

            #region Field FOUR_ONE_LINE_V(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[5]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_FOUR_ONE_LINE_V, string.Empty);
            strDic.Add(KEY_FOUR_ONE_LINE_V, str); // 存储字段数据(Ref Field)

            // 对表的strCol[5]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_FOUR_ONE_LINE_V, string.Empty);
            strCol[5] = str; // 存储字段数据(Array)
            // 对表的strCol[5]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _FourOneLineV, KEY_FOUR_ONE_LINE_V, string.Empty);
            #endregion

            #region Field FOUR_ONE_LINE_H(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[6]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_FOUR_ONE_LINE_H, string.Empty);
            strDic.Add(KEY_FOUR_ONE_LINE_H, str); // 存储字段数据(Ref Field)

            // 对表的strCol[6]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_FOUR_ONE_LINE_H, string.Empty);
            strCol[6] = str; // 存储字段数据(Array)
            // 对表的strCol[6]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _FourOneLineH, KEY_FOUR_ONE_LINE_H, string.Empty);
            #endregion

            #region Field FIVE_ONE_LINE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[7]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_FIVE_ONE_LINE, string.Empty);
            strDic.Add(KEY_FIVE_ONE_LINE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[7]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_FIVE_ONE_LINE, string.Empty);
            strCol[7] = str; // 存储字段数据(Array)
            // 对表的strCol[7]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _FiveOneLine, KEY_FIVE_ONE_LINE, string.Empty);
            #endregion

            #region Field SQUARE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[8]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SQUARE, string.Empty);
            strDic.Add(KEY_SQUARE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[8]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SQUARE, string.Empty);
            strCol[8] = str; // 存储字段数据(Array)
            // 对表的strCol[8]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _Square, KEY_SQUARE, string.Empty);
            #endregion

            #region Field OTHER_LEVEL_NOTIFY(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[9]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_OTHER_LEVEL_NOTIFY, string.Empty);
            strDic.Add(KEY_OTHER_LEVEL_NOTIFY, str); // 存储字段数据(Ref Field)

            // 对表的strCol[9]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_OTHER_LEVEL_NOTIFY, string.Empty);
            strCol[9] = str; // 存储字段数据(Array)
            // 对表的strCol[9]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _OtherLevelNotify, KEY_OTHER_LEVEL_NOTIFY, string.Empty);
            #endregion

            #region Field OBJECT_LEVEL_ERASE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[10]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_OBJECT_LEVEL_ERASE, string.Empty);
            strDic.Add(KEY_OBJECT_LEVEL_ERASE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[10]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_OBJECT_LEVEL_ERASE, string.Empty);
            strCol[10] = str; // 存储字段数据(Array)
            // 对表的strCol[10]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _ObjectLevelErase, KEY_OBJECT_LEVEL_ERASE, string.Empty);
            #endregion

            #region Field NEIGHBOR_NOTIFY(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[11]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_NEIGHBOR_NOTIFY, string.Empty);
            strDic.Add(KEY_NEIGHBOR_NOTIFY, str); // 存储字段数据(Ref Field)

            // 对表的strCol[11]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_NEIGHBOR_NOTIFY, string.Empty);
            strCol[11] = str; // 存储字段数据(Array)
            // 对表的strCol[11]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _NeighborNotify, KEY_NEIGHBOR_NOTIFY, string.Empty);
            #endregion

            #region Field TRIGGER(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[12]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_TRIGGER, string.Empty);
            strDic.Add(KEY_TRIGGER, str); // 存储字段数据(Ref Field)

            // 对表的strCol[12]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_TRIGGER, string.Empty);
            strCol[12] = str; // 存储字段数据(Array)
            // 对表的strCol[12]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _Trigger, KEY_TRIGGER, string.Empty);
            #endregion

            #region Field LINE_ERASE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[13]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_LINE_ERASE, string.Empty);
            strDic.Add(KEY_LINE_ERASE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[13]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_LINE_ERASE, string.Empty);
            strCol[13] = str; // 存储字段数据(Array)
            // 对表的strCol[13]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _LineErase, KEY_LINE_ERASE, string.Empty);
            #endregion

            #region Field BOMB_ERASE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[14]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_BOMB_ERASE, string.Empty);
            strDic.Add(KEY_BOMB_ERASE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[14]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_BOMB_ERASE, string.Empty);
            strCol[14] = str; // 存储字段数据(Array)
            // 对表的strCol[14]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _BombErase, KEY_BOMB_ERASE, string.Empty);
            #endregion

            #region Field SAME_COLOR_ERASE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[15]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SAME_COLOR_ERASE, string.Empty);
            strDic.Add(KEY_SAME_COLOR_ERASE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[15]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SAME_COLOR_ERASE, string.Empty);
            strCol[15] = str; // 存储字段数据(Array)
            // 对表的strCol[15]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _SameColorErase, KEY_SAME_COLOR_ERASE, string.Empty);
            #endregion

            #region Field SQUARE_ERASE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[16]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SQUARE_ERASE, string.Empty);
            strDic.Add(KEY_SQUARE_ERASE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[16]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SQUARE_ERASE, string.Empty);
            strCol[16] = str; // 存储字段数据(Array)
            // 对表的strCol[16]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _SquareErase, KEY_SQUARE_ERASE, string.Empty);
            #endregion

            #region Field ROCKET_ERASE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[17]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_ROCKET_ERASE, string.Empty);
            strDic.Add(KEY_ROCKET_ERASE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[17]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_ROCKET_ERASE, string.Empty);
            strCol[17] = str; // 存储字段数据(Array)
            // 对表的strCol[17]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _RocketErase, KEY_ROCKET_ERASE, string.Empty);
            #endregion

            #region Field SPADE_ITEM_NORMAL(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[18]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SPADE_ITEM_NORMAL, string.Empty);
            strDic.Add(KEY_SPADE_ITEM_NORMAL, str); // 存储字段数据(Ref Field)

            // 对表的strCol[18]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SPADE_ITEM_NORMAL, string.Empty);
            strCol[18] = str; // 存储字段数据(Array)
            // 对表的strCol[18]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _SpadeItemNormal, KEY_SPADE_ITEM_NORMAL, string.Empty);
            #endregion

            #region Field DOUBLE_TAP(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[19]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_DOUBLE_TAP, string.Empty);
            strDic.Add(KEY_DOUBLE_TAP, str); // 存储字段数据(Ref Field)

            // 对表的strCol[19]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_DOUBLE_TAP, string.Empty);
            strCol[19] = str; // 存储字段数据(Array)
            // 对表的strCol[19]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _DoubleTap, KEY_DOUBLE_TAP, string.Empty);
            #endregion

            #region Field CREATE_JAM(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[20]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_CREATE_JAM, string.Empty);
            strDic.Add(KEY_CREATE_JAM, str); // 存储字段数据(Ref Field)

            // 对表的strCol[20]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_CREATE_JAM, string.Empty);
            strCol[20] = str; // 存储字段数据(Array)
            // 对表的strCol[20]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _CreateJam, KEY_CREATE_JAM, string.Empty);
            #endregion

            #region Field SPADE_TAP(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[21]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SPADE_TAP, string.Empty);
            strDic.Add(KEY_SPADE_TAP, str); // 存储字段数据(Ref Field)

            // 对表的strCol[21]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SPADE_TAP, string.Empty);
            strCol[21] = str; // 存储字段数据(Array)
            // 对表的strCol[21]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _SpadeTap, KEY_SPADE_TAP, string.Empty);
            #endregion

            #region Field BONUS_TIME(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[22]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_BONUS_TIME, string.Empty);
            strDic.Add(KEY_BONUS_TIME, str); // 存储字段数据(Ref Field)

            // 对表的strCol[22]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_BONUS_TIME, string.Empty);
            strCol[22] = str; // 存储字段数据(Array)
            // 对表的strCol[22]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _BonusTime, KEY_BONUS_TIME, string.Empty);
            #endregion

            #region Field BOOMSET_TAP(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[23]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_BOOMSET_TAP, string.Empty);
            strDic.Add(KEY_BOOMSET_TAP, str); // 存储字段数据(Ref Field)

            // 对表的strCol[23]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_BOOMSET_TAP, string.Empty);
            strCol[23] = str; // 存储字段数据(Array)
            // 对表的strCol[23]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _BoomsetTap, KEY_BOOMSET_TAP, string.Empty);
            #endregion

            #region Field ENERGY_BOMB(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[24]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_ENERGY_BOMB, string.Empty);
            strDic.Add(KEY_ENERGY_BOMB, str); // 存储字段数据(Ref Field)

            // 对表的strCol[24]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_ENERGY_BOMB, string.Empty);
            strCol[24] = str; // 存储字段数据(Array)
            // 对表的strCol[24]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _EnergyBomb, KEY_ENERGY_BOMB, string.Empty);
            #endregion

            #region Field SQUARE_LINE_H(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[25]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SQUARE_LINE_H, string.Empty);
            strDic.Add(KEY_SQUARE_LINE_H, str); // 存储字段数据(Ref Field)

            // 对表的strCol[25]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SQUARE_LINE_H, string.Empty);
            strCol[25] = str; // 存储字段数据(Array)
            // 对表的strCol[25]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _SquareLineH, KEY_SQUARE_LINE_H, string.Empty);
            #endregion

            #region Field SQUARE_LINE_V(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[26]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SQUARE_LINE_V, string.Empty);
            strDic.Add(KEY_SQUARE_LINE_V, str); // 存储字段数据(Ref Field)

            // 对表的strCol[26]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SQUARE_LINE_V, string.Empty);
            strCol[26] = str; // 存储字段数据(Array)
            // 对表的strCol[26]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _SquareLineV, KEY_SQUARE_LINE_V, string.Empty);
            #endregion

            #region Field SQUARE_BOMB(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[27]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SQUARE_BOMB, string.Empty);
            strDic.Add(KEY_SQUARE_BOMB, str); // 存储字段数据(Ref Field)

            // 对表的strCol[27]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SQUARE_BOMB, string.Empty);
            strCol[27] = str; // 存储字段数据(Array)
            // 对表的strCol[27]进行赋值(@KEY = {KEY})
            obj.GetFieldUnescape(ref _SquareBomb, KEY_SQUARE_BOMB, string.Empty);
			#endregion
			#region Field MAGIC_TURN_LINE(0)(ID == int.MaxValue, it's an error to call this function)

			// 对表的strCol[28]进行赋值(enum list like swich enum)
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_MAGIC_TURN_LINE, string.Empty);
			strDic.Add(KEY_MAGIC_TURN_LINE, str); // 存储字段数据(Ref Field)

			// 对表的strCol[28]进行赋值(enum list like swich enum)
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_MAGIC_TURN_LINE, string.Empty);
			// Index 28 needs ID_MAGIC_TURN_LINE = 28 in _ID. Without it the array would be too
			// short and this write would throw IndexOutOfRangeException.
			strCol[28] = str; // 存储字段数据(Array)
			// 对表的strCol[28]进行赋值(@KEY = {KEY})
			obj.GetFieldUnescape(ref _MagicTurnLine, KEY_MAGIC_TURN_LINE, string.Empty);
			#endregion
			#region Field MAGIC_TURN_BOMB(0)(ID == int.MaxValue, it's an error to call this function)
			// 对表的strCol[29]进行赋值(enum list like swich enum)
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_MAGIC_TURN_BOMB, string.Empty);
			strDic.Add(KEY_MAGIC_TURN_BOMB, str); // 存储字段数据(Ref Field)

			// 对表的strCol[29]进行赋值(enum list like swich enum)
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_MAGIC_TURN_BOMB, string.Empty);
			strCol[29] = str; // 存储字段数据(Array)
			// 对表的strCol[29]进行赋值(@KEY = {KEY})
			obj.GetFieldUnescape(ref _MagicTurnBomb, KEY_MAGIC_TURN_BOMB, string.Empty);
			#endregion
			#region Field MAGIC_TURN_SQUARE(0)(ID == int.MaxValue, it's an error to call this function)

			// 对表的strCol[30]进行赋值(enum list like swich enum)
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_MAGIC_TURN_SQUARE, string.Empty);
			strDic.Add(KEY_MAGIC_TURN_SQUARE, str); // 存储字段数据(Ref Field)

			// 对表的strCol[30]进行赋值(enum list like swich enum)
			str = string.Empty;
			obj.GetFieldUnescape(ref str, KEY_MAGIC_TURN_SQUARE, string.Empty);
			// This is the last slot, 30, which is the array length 31 minus one. The length comes
			// from MAX_RECORD still being 31.
			strCol[30] = str; // 存储字段数据(Array)
			// 对表的strCol[30]进行赋值(@KEY = {KEY})
			obj.GetFieldUnescape(ref _MagicTurnSquare, KEY_MAGIC_TURN_SQUARE, string.Empty);
			#endregion


        }

        /// <summary>
        /// 返回表的不同属性值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            // On a miss TryGetValue overwrites val with null, so unknown keys return null. Calling
            // this before Load throws, because strDic is null until then.
            string val = string.Empty;
            strDic.TryGetValue(key, out val);
            return val;
        }
    }

    #endregion //Entry Class

    #region 字段索引

    /// <summary>
    /// m3_msg表的字段索引
    /// </summary>
    public enum _ID : int
    {
        /// <summary>
        /// This sentinel and MAX_RECORD are not columns. Load relies on there being exactly two of
        /// them when it sizes strCol.
        /// </summary>
        INVLAID_INDEX = -1,
        ID_ID = 0,
        ID_THREE = 1,
        ID_CROSS_STYLE = 2,
        ID_L_STYLE = 3,
        ID_T_STYLE = 4,
        ID_FOUR_ONE_LINE_V = 5,
        ID_FOUR_ONE_LINE_H = 6,
        ID_FIVE_ONE_LINE = 7,
        ID_SQUARE = 8,
        ID_OTHER_LEVEL_NOTIFY = 9,
        ID_OBJECT_LEVEL_ERASE = 10,
        ID_NEIGHBOR_NOTIFY = 11,
        ID_TRIGGER = 12,
        ID_LINE_ERASE = 13,
        ID_BOMB_ERASE = 14,
        ID_SAME_COLOR_ERASE = 15,
        ID_SQUARE_ERASE = 16,
        ID_ROCKET_ERASE = 17,
        ID_SPADE_ITEM_NORMAL = 18,
        ID_DOUBLE_TAP = 19,
        ID_CREATE_JAM = 20,
        ID_SPADE_TAP = 21,
        ID_BONUS_TIME = 22,
        ID_BOOMSET_TAP = 23,
        ID_ENERGY_BOMB = 24,
        ID_SQUARE_LINE_H = 25,
        ID_SQUARE_LINE_V = 26,
        ID_SQUARE_BOMB = 27,
        ID_MAGIC_TURN_LINE = 28,
        ID_MAGIC_TURN_BOMB = 29,
        ID_MAGIC_TURN_SQUARE = 30,
        /// <summary>
        /// Must stay one past the last column, 30. Any new column goes before it, and this value is
        /// raised to match.
        /// </summary>
        MAX_RECORD = 31,
    }

    #endregion

}
