/*
 * Holds a table of monthly sign-in rows parsed from a JSON array. Each row has an id, a name, a
 * year, a month, a minimum sign-in count, a monthly reward item with its count and icon, and 31
 * pairs of per-day item id and count. LoadTable empties both collections, parses the text through
 * LoadFromStr, requires the root to be an array, and builds one Entry per element with Entry.Load
 * before indexing it by Id. Entry.Load reads every column three ways: as raw text into strDic by
 * key name, as raw text into strCol at its _ID position, and as a typed value into a private
 * field. Lookups through GetEntryByID, the entries list and the per-day index getters only see
 * rows after LoadTable has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// monthly_sign_in
/// </summary>
[System.Serializable]
public class ZTableMonthlySignIn : ZTableInterface
{
    /// <summary>
    /// Builds an empty table. Both collections start empty and are filled only by LoadTable, so
    /// GetEntryByID returns null for every id until then.
    /// </summary>
    public ZTableMonthlySignIn()
    {

    }

    /// <summary>
    /// Returns the table name held in TAB_FILE_DATA. The constant is declared further down the
    /// class, which C# allows for constants used inside members.
    /// </summary>
    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    /// <summary>
    /// 索引枚举
    /// </summary>
    public enum _ID
    {
        /// <summary>
        /// Setting this to -1 makes ID_ID equal 0, so each following member's value is its column
        /// number. ID_DAY_ITEM_NUM_31 is 69, and MAX_RECORD is 70, the number of columns.
        /// Entry.Load relies on this when it sizes strCol and indexes it with these values, so a
        /// new column has to be inserted here and in the key list at the same position.
        /// </summary>
        INVLAID_INDEX = -1,

        // col[ 0]: ID
        ID_ID,
        // col[ 1]: Name
        ID_NAME,
        // col[ 2]: Year
        ID_YEAR,
        // col[ 3]: Month
        ID_MONTH,
        // col[ 4]: MinSignInTimes
        ID_MIN_SIGN_IN_TIMES,
        // col[ 5]: MonthlyItemId
        ID_MONTHLY_ITEM_ID,
        // col[ 6]: MonthlyItemNum
        ID_MONTHLY_ITEM_NUM,
        // col[ 7]: MonthlyItemIcon
        ID_MONTHLY_ITEM_ICON,
        // col[ 8]: DayItemId1
        ID_DAY_ITEM_ID_1,
        // col[ 9]: DayItemNum1
        ID_DAY_ITEM_NUM_1,
        // col[10]: DayItemId2
        ID_DAY_ITEM_ID_2,
        // col[11]: DayItemNum2
        ID_DAY_ITEM_NUM_2,
        // col[12]: DayItemId3
        ID_DAY_ITEM_ID_3,
        // col[13]: DayItemNum3
        ID_DAY_ITEM_NUM_3,
        // col[14]: DayItemId4
        ID_DAY_ITEM_ID_4,
        // col[15]: DayItemNum4
        ID_DAY_ITEM_NUM_4,
        // col[16]: DayItemId5
        ID_DAY_ITEM_ID_5,
        // col[17]: DayItemNum5
        ID_DAY_ITEM_NUM_5,
        // col[18]: DayItemId6
        ID_DAY_ITEM_ID_6,
        // col[19]: DayItemNum6
        ID_DAY_ITEM_NUM_6,
        // col[20]: DayItemId7
        ID_DAY_ITEM_ID_7,
        // col[21]: DayItemNum7
        ID_DAY_ITEM_NUM_7,
        // col[22]: DayItemId8
        ID_DAY_ITEM_ID_8,
        // col[23]: DayItemNum8
        ID_DAY_ITEM_NUM_8,
        // col[24]: DayItemId9
        ID_DAY_ITEM_ID_9,
        // col[25]: DayItemNum9
        ID_DAY_ITEM_NUM_9,
        // col[26]: DayItemId10
        ID_DAY_ITEM_ID_10,
        // col[27]: DayItemNum10
        ID_DAY_ITEM_NUM_10,
        // col[28]: DayItemId11
        ID_DAY_ITEM_ID_11,
        // col[29]: DayItemNum11
        ID_DAY_ITEM_NUM_11,
        // col[30]: DayItemId12
        ID_DAY_ITEM_ID_12,
        // col[31]: DayItemNum12
        ID_DAY_ITEM_NUM_12,
        // col[32]: DayItemId13
        ID_DAY_ITEM_ID_13,
        // col[33]: DayItemNum13
        ID_DAY_ITEM_NUM_13,
        // col[34]: DayItemId14
        ID_DAY_ITEM_ID_14,
        // col[35]: DayItemNum14
        ID_DAY_ITEM_NUM_14,
        // col[36]: DayItemId15
        ID_DAY_ITEM_ID_15,
        // col[37]: DayItemNum15
        ID_DAY_ITEM_NUM_15,
        // col[38]: DayItemId16
        ID_DAY_ITEM_ID_16,
        // col[39]: DayItemNum16
        ID_DAY_ITEM_NUM_16,
        // col[40]: DayItemId17
        ID_DAY_ITEM_ID_17,
        // col[41]: DayItemNum17
        ID_DAY_ITEM_NUM_17,
        // col[42]: DayItemId18
        ID_DAY_ITEM_ID_18,
        // col[43]: DayItemNum18
        ID_DAY_ITEM_NUM_18,
        // col[44]: DayItemId19
        ID_DAY_ITEM_ID_19,
        // col[45]: DayItemNum19
        ID_DAY_ITEM_NUM_19,
        // col[46]: DayItemId20
        ID_DAY_ITEM_ID_20,
        // col[47]: DayItemNum20
        ID_DAY_ITEM_NUM_20,
        // col[48]: DayItemId21
        ID_DAY_ITEM_ID_21,
        // col[49]: DayItemNum21
        ID_DAY_ITEM_NUM_21,
        // col[50]: DayItemId22
        ID_DAY_ITEM_ID_22,
        // col[51]: DayItemNum22
        ID_DAY_ITEM_NUM_22,
        // col[52]: DayItemId23
        ID_DAY_ITEM_ID_23,
        // col[53]: DayItemNum23
        ID_DAY_ITEM_NUM_23,
        // col[54]: DayItemId24
        ID_DAY_ITEM_ID_24,
        // col[55]: DayItemNum24
        ID_DAY_ITEM_NUM_24,
        // col[56]: DayItemId25
        ID_DAY_ITEM_ID_25,
        // col[57]: DayItemNum25
        ID_DAY_ITEM_NUM_25,
        // col[58]: DayItemId26
        ID_DAY_ITEM_ID_26,
        // col[59]: DayItemNum26
        ID_DAY_ITEM_NUM_26,
        // col[60]: DayItemId27
        ID_DAY_ITEM_ID_27,
        // col[61]: DayItemNum27
        ID_DAY_ITEM_NUM_27,
        // col[62]: DayItemId28
        ID_DAY_ITEM_ID_28,
        // col[63]: DayItemNum28
        ID_DAY_ITEM_NUM_28,
        // col[64]: DayItemId29
        ID_DAY_ITEM_ID_29,
        // col[65]: DayItemNum29
        ID_DAY_ITEM_NUM_29,
        // col[66]: DayItemId30
        ID_DAY_ITEM_ID_30,
        // col[67]: DayItemNum30
        ID_DAY_ITEM_NUM_30,
        // col[68]: DayItemId31
        ID_DAY_ITEM_ID_31,
        // col[69]: DayItemNum31
        ID_DAY_ITEM_NUM_31,
        //最大记录
        MAX_RECORD,
    }

    // col[ 0]: ID
    public static readonly string KEY_ID = "id";
    // col[ 1]: Name
    public static readonly string KEY_NAME = "name";
    // col[ 2]: Year
    public static readonly string KEY_YEAR = "year";
    // col[ 3]: Month
    public static readonly string KEY_MONTH = "month";
    // col[ 4]: MinSignInTimes
    public static readonly string KEY_MIN_SIGN_IN_TIMES = "min_sign_in_times";
    // col[ 5]: MonthlyItemId
    public static readonly string KEY_MONTHLY_ITEM_ID = "monthly_item_id";
    // col[ 6]: MonthlyItemNum
    public static readonly string KEY_MONTHLY_ITEM_NUM = "monthly_item_num";
    // col[ 7]: MonthlyItemIcon
    public static readonly string KEY_MONTHLY_ITEM_ICON = "monthly_item_icon";
    // col[ 8]: DayItemId1
    public static readonly string KEY_DAY_ITEM_ID_1 = "day_item_id_1";
    // col[ 9]: DayItemNum1
    public static readonly string KEY_DAY_ITEM_NUM_1 = "day_item_num_1";
    // col[10]: DayItemId2
    public static readonly string KEY_DAY_ITEM_ID_2 = "day_item_id_2";
    // col[11]: DayItemNum2
    public static readonly string KEY_DAY_ITEM_NUM_2 = "day_item_num_2";
    // col[12]: DayItemId3
    public static readonly string KEY_DAY_ITEM_ID_3 = "day_item_id_3";
    // col[13]: DayItemNum3
    public static readonly string KEY_DAY_ITEM_NUM_3 = "day_item_num_3";
    // col[14]: DayItemId4
    public static readonly string KEY_DAY_ITEM_ID_4 = "day_item_id_4";
    // col[15]: DayItemNum4
    public static readonly string KEY_DAY_ITEM_NUM_4 = "day_item_num_4";
    // col[16]: DayItemId5
    public static readonly string KEY_DAY_ITEM_ID_5 = "day_item_id_5";
    // col[17]: DayItemNum5
    public static readonly string KEY_DAY_ITEM_NUM_5 = "day_item_num_5";
    // col[18]: DayItemId6
    public static readonly string KEY_DAY_ITEM_ID_6 = "day_item_id_6";
    // col[19]: DayItemNum6
    public static readonly string KEY_DAY_ITEM_NUM_6 = "day_item_num_6";
    // col[20]: DayItemId7
    public static readonly string KEY_DAY_ITEM_ID_7 = "day_item_id_7";
    // col[21]: DayItemNum7
    public static readonly string KEY_DAY_ITEM_NUM_7 = "day_item_num_7";
    // col[22]: DayItemId8
    public static readonly string KEY_DAY_ITEM_ID_8 = "day_item_id_8";
    // col[23]: DayItemNum8
    public static readonly string KEY_DAY_ITEM_NUM_8 = "day_item_num_8";
    // col[24]: DayItemId9
    public static readonly string KEY_DAY_ITEM_ID_9 = "day_item_id_9";
    // col[25]: DayItemNum9
    public static readonly string KEY_DAY_ITEM_NUM_9 = "day_item_num_9";
    // col[26]: DayItemId10
    public static readonly string KEY_DAY_ITEM_ID_10 = "day_item_id_10";
    // col[27]: DayItemNum10
    public static readonly string KEY_DAY_ITEM_NUM_10 = "day_item_num_10";
    // col[28]: DayItemId11
    public static readonly string KEY_DAY_ITEM_ID_11 = "day_item_id_11";
    // col[29]: DayItemNum11
    public static readonly string KEY_DAY_ITEM_NUM_11 = "day_item_num_11";
    // col[30]: DayItemId12
    public static readonly string KEY_DAY_ITEM_ID_12 = "day_item_id_12";
    // col[31]: DayItemNum12
    public static readonly string KEY_DAY_ITEM_NUM_12 = "day_item_num_12";
    // col[32]: DayItemId13
    public static readonly string KEY_DAY_ITEM_ID_13 = "day_item_id_13";
    // col[33]: DayItemNum13
    public static readonly string KEY_DAY_ITEM_NUM_13 = "day_item_num_13";
    // col[34]: DayItemId14
    public static readonly string KEY_DAY_ITEM_ID_14 = "day_item_id_14";
    // col[35]: DayItemNum14
    public static readonly string KEY_DAY_ITEM_NUM_14 = "day_item_num_14";
    // col[36]: DayItemId15
    public static readonly string KEY_DAY_ITEM_ID_15 = "day_item_id_15";
    // col[37]: DayItemNum15
    public static readonly string KEY_DAY_ITEM_NUM_15 = "day_item_num_15";
    // col[38]: DayItemId16
    public static readonly string KEY_DAY_ITEM_ID_16 = "day_item_id_16";
    // col[39]: DayItemNum16
    public static readonly string KEY_DAY_ITEM_NUM_16 = "day_item_num_16";
    // col[40]: DayItemId17
    public static readonly string KEY_DAY_ITEM_ID_17 = "day_item_id_17";
    // col[41]: DayItemNum17
    public static readonly string KEY_DAY_ITEM_NUM_17 = "day_item_num_17";
    // col[42]: DayItemId18
    public static readonly string KEY_DAY_ITEM_ID_18 = "day_item_id_18";
    // col[43]: DayItemNum18
    public static readonly string KEY_DAY_ITEM_NUM_18 = "day_item_num_18";
    // col[44]: DayItemId19
    public static readonly string KEY_DAY_ITEM_ID_19 = "day_item_id_19";
    // col[45]: DayItemNum19
    public static readonly string KEY_DAY_ITEM_NUM_19 = "day_item_num_19";
    // col[46]: DayItemId20
    public static readonly string KEY_DAY_ITEM_ID_20 = "day_item_id_20";
    // col[47]: DayItemNum20
    public static readonly string KEY_DAY_ITEM_NUM_20 = "day_item_num_20";
    // col[48]: DayItemId21
    public static readonly string KEY_DAY_ITEM_ID_21 = "day_item_id_21";
    // col[49]: DayItemNum21
    public static readonly string KEY_DAY_ITEM_NUM_21 = "day_item_num_21";
    // col[50]: DayItemId22
    public static readonly string KEY_DAY_ITEM_ID_22 = "day_item_id_22";
    // col[51]: DayItemNum22
    public static readonly string KEY_DAY_ITEM_NUM_22 = "day_item_num_22";
    // col[52]: DayItemId23
    public static readonly string KEY_DAY_ITEM_ID_23 = "day_item_id_23";
    // col[53]: DayItemNum23
    public static readonly string KEY_DAY_ITEM_NUM_23 = "day_item_num_23";
    // col[54]: DayItemId24
    public static readonly string KEY_DAY_ITEM_ID_24 = "day_item_id_24";
    // col[55]: DayItemNum24
    public static readonly string KEY_DAY_ITEM_NUM_24 = "day_item_num_24";
    // col[56]: DayItemId25
    public static readonly string KEY_DAY_ITEM_ID_25 = "day_item_id_25";
    // col[57]: DayItemNum25
    public static readonly string KEY_DAY_ITEM_NUM_25 = "day_item_num_25";
    // col[58]: DayItemId26
    public static readonly string KEY_DAY_ITEM_ID_26 = "day_item_id_26";
    // col[59]: DayItemNum26
    public static readonly string KEY_DAY_ITEM_NUM_26 = "day_item_num_26";
    // col[60]: DayItemId27
    public static readonly string KEY_DAY_ITEM_ID_27 = "day_item_id_27";
    // col[61]: DayItemNum27
    public static readonly string KEY_DAY_ITEM_NUM_27 = "day_item_num_27";
    // col[62]: DayItemId28
    public static readonly string KEY_DAY_ITEM_ID_28 = "day_item_id_28";
    // col[63]: DayItemNum28
    public static readonly string KEY_DAY_ITEM_NUM_28 = "day_item_num_28";
    // col[64]: DayItemId29
    public static readonly string KEY_DAY_ITEM_ID_29 = "day_item_id_29";
    // col[65]: DayItemNum29
    public static readonly string KEY_DAY_ITEM_NUM_29 = "day_item_num_29";
    // col[66]: DayItemId30
    public static readonly string KEY_DAY_ITEM_ID_30 = "day_item_id_30";
    // col[67]: DayItemNum30
    public static readonly string KEY_DAY_ITEM_NUM_30 = "day_item_num_30";
    // col[68]: DayItemId31
    public static readonly string KEY_DAY_ITEM_ID_31 = "day_item_id_31";
    // col[69]: DayItemNum31
    public static readonly string KEY_DAY_ITEM_NUM_31 = "day_item_num_31";

    /// <summary>
    /// 单条记录
    /// </summary>
    public class Entry
    {
        // col[ 0]: ID
        private int _Id;

        /// <summary>
        /// ID
        /// </summary>
        public int Id
        {
            // Id is the key under which LoadTable stores the entry in _entryByID, so it must be
            // unique across the array. It stays 0 until Load assigns it from the "id" field.
            get { return _Id; }
        }

        // col[ 1]: Name
        private string _Name;

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            // Name is read with GetFieldUnescape rather than GetField, so it holds text, not a
            // parsed number. Until Load assigns it, it is null.
            get { return _Name; }
        }

        // col[ 2]: Year
        private int _Year;

        /// <summary>
        /// Year
        /// </summary>
        public int Year
        {
            // Year is read with the integer GetField overload. The field is 0 on a new Entry, so 0
            // is what remains whenever Load does not assign it.
            get { return _Year; }
        }

        // col[ 3]: Month
        private int _Month;

        /// <summary>
        /// Month
        /// </summary>
        public int Month
        {
            // Month has no range check. Any integer the JSON supplies is stored as given, and
            // nothing here relates it to how many of the 31 day slots are meaningful.
            get { return _Month; }
        }

        // col[ 4]: MinSignInTimes
        private int _MinSignInTimes;

        /// <summary>
        /// MinSignInTimes
        /// </summary>
        public int MinSignInTimes
        {
            // MinSignInTimes comes from the "min_sign_in_times" column. Nothing in this class
            // compares it with the day slots or with any other column.
            get { return _MinSignInTimes; }
        }

        // col[ 5]: MonthlyItemId
        private int _MonthlyItemId;

        /// <summary>
        /// MonthlyItemId
        /// </summary>
        public int MonthlyItemId
        {
            // MonthlyItemId and MonthlyItemNum below are separate columns read independently, so
            // one can be set while the other stays 0.
            get { return _MonthlyItemId; }
        }

        // col[ 6]: MonthlyItemNum
        private int _MonthlyItemNum;

        /// <summary>
        /// MonthlyItemNum
        /// </summary>
        public int MonthlyItemNum
        {
            // MonthlyItemNum is the count column that goes with MonthlyItemId. Both are plain
            // integers read with GetField and have no range check.
            get { return _MonthlyItemNum; }
        }

        // col[ 7]: MonthlyItemIcon
        private string _MonthlyItemIcon;

        /// <summary>
        /// MonthlyItemIcon
        /// </summary>
        public string MonthlyItemIcon
        {
            // MonthlyItemIcon is the second string column after Name. It is read with
            // GetFieldUnescape, so escapes in the JSON text are resolved before the value is
            // stored.
            get { return _MonthlyItemIcon; }
        }

        /// <summary>
        /// This bound is what GetDayItemIdByIndex checks against. It is set separately from the
        /// array length on the next line, so the two must be changed together or the guard will
        /// allow out-of-range reads.
        /// </summary>
        public readonly int _DayItemIdCount = 31;
        /// <summary>
        /// Slot i holds the DayItemId column of day i+1. For example, "day_item_id_1" is stored in
        /// slot 0 and "day_item_id_31" in slot 30.
        /// </summary>
        private int[] _DayItemId = new int[31];

        /// <summary>
        /// DayItemId 按索引取值
        /// </summary>
        public int GetDayItemIdByIndex(int idx)
        {
            // The index is zero-based. Day 5 is read as idx 4, and idx 31 or -3 returns -1 without
            // touching the array. Callers cannot tell this -1 apart from a stored value of -1.
            if (idx < 0 || idx >= _DayItemIdCount) return -1;
            // Within range, the value is whatever Load put in the slot, or 0 if Load never
            // assigned it, because a new int array starts zeroed.
            return _DayItemId[idx];
        }

        /// <summary>
        /// This is the bound for GetDayItemNumByIndex. Like _DayItemIdCount, it must match the
        /// length of the array on the next line.
        /// </summary>
        public readonly int _DayItemNumCount = 31;
        /// <summary>
        /// Slot i pairs with _DayItemId[i]: both come from the same day number, i+1. For example,
        /// slot 2 holds "day_item_num_3".
        /// </summary>
        private int[] _DayItemNum = new int[31];

        /// <summary>
        /// DayItemNum 按索引取值
        /// </summary>
        public int GetDayItemNumByIndex(int idx)
        {
            // The same zero-based rule as the id getter applies. Day 1 is idx 0, and any idx
            // outside 0..30 returns -1.
            if (idx < 0 || idx >= _DayItemNumCount) return -1;
            // Reading day d's reward means calling both getters with d-1, because the id and the
            // count are kept in separate arrays.
            return _DayItemNum[idx];
        }

        /// <summary>
        /// The raw text of every column, indexed by the _ID values. For example,
        /// strCol[(int)_ID.ID_MONTH] is the month text. The array is public, so callers can read or
        /// overwrite entries directly. It stays null until Load runs.
        /// </summary>
        public string[] strCol;
        /// <summary>
        /// Maps each KEY_ string to the raw text of its column, so GetValue can look a column up by
        /// name. Load recreates the dictionary, so a second Load replaces the earlier contents
        /// rather than adding to them.
        /// </summary>
        private Dictionary<string, string> strDic;

        /// <summary>
        /// 实例化Entry对象
        /// </summary>
        public Entry()
        {
        }

        /// <summary>
        /// Fills every field of this entry from one JSON object, column by column in _ID order.
        /// Each column makes three reads of the same key: into the scratch string for strDic, into
        /// its strCol slot, and into the typed field. Calling Load again on the same Entry rebuilds
        /// strCol and strDic, while the typed fields are overwritten only by the reads that assign
        /// them.
        /// </summary>
        public void Load(JSONObject obj)
        {
            // The array is sized from MAX_RECORD, which is 70. This makes every _ID value from 0
            // to 69 a valid index.
            strCol = new string[(int)_ID.MAX_RECORD];
            for (int i = 0; i < (int)_ID.MAX_RECORD; i++)
            {
                // Pre-filling with empty strings means a slot that its read does not assign holds
                // "" instead of null.
                strCol[i] = string.Empty;
            }

            // A dictionary is created for each Load, so the Add calls below never hit a key left
            // from a previous load. The keys within one load are all distinct constants, so Add
            // does not throw here.
            strDic = new Dictionary<string, string>();

            // fieldValue is reused as scratch space for every column. It is reset before each read
            // so that no column inherits text from the one before it.
            string fieldValue = string.Empty;

            // col[ 0]: ID
            fieldValue = string.Empty;
            // The raw text of the id column goes into the dictionary. The separate integer read
            // further down fills _Id, which LoadTable later uses as the dictionary key.
            obj.GetFieldUnescape(ref fieldValue, KEY_ID);
            strDic.Add(KEY_ID, fieldValue);
            // This reads the same key a second time, straight into the strCol slot by reference.
            // The slot already holds "" from the fill loop, so that is what remains if this read
            // does not assign it.
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID], KEY_ID);
            // The integer read of the same key. If it does not assign, _Id stays 0, and two such
            // rows would collide on key 0 when LoadTable adds them to _entryByID.
            obj.GetField(ref _Id, KEY_ID);

            // col[ 1]: Name
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_NAME);
            strDic.Add(KEY_NAME, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME], KEY_NAME);
            // Name is filled with the unescaping string read, unlike the numeric columns, which
            // use GetField.
            obj.GetFieldUnescape(ref _Name, KEY_NAME);

            // col[ 2]: Year
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_YEAR);
            strDic.Add(KEY_YEAR, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_YEAR], KEY_YEAR);
            // Year gets the same raw-text-plus-integer treatment as Id. The textual form is still
            // available through GetValue(KEY_YEAR).
            obj.GetField(ref _Year, KEY_YEAR);

            // col[ 3]: Month
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_MONTH);
            strDic.Add(KEY_MONTH, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_MONTH], KEY_MONTH);
            // Month is parsed only as an integer here; it is not matched against how many day
            // slots are filled.
            obj.GetField(ref _Month, KEY_MONTH);

            // col[ 4]: MinSignInTimes
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_MIN_SIGN_IN_TIMES);
            strDic.Add(KEY_MIN_SIGN_IN_TIMES, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_MIN_SIGN_IN_TIMES], KEY_MIN_SIGN_IN_TIMES);
            // The minimum sign-in count goes into _MinSignInTimes. Its text form remains in
            // strCol[4] and in strDic under "min_sign_in_times".
            obj.GetField(ref _MinSignInTimes, KEY_MIN_SIGN_IN_TIMES);

            // col[ 5]: MonthlyItemId
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_MONTHLY_ITEM_ID);
            strDic.Add(KEY_MONTHLY_ITEM_ID, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_MONTHLY_ITEM_ID], KEY_MONTHLY_ITEM_ID);
            obj.GetField(ref _MonthlyItemId, KEY_MONTHLY_ITEM_ID);

            // col[ 6]: MonthlyItemNum
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_MONTHLY_ITEM_NUM);
            strDic.Add(KEY_MONTHLY_ITEM_NUM, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_MONTHLY_ITEM_NUM], KEY_MONTHLY_ITEM_NUM);
            obj.GetField(ref _MonthlyItemNum, KEY_MONTHLY_ITEM_NUM);

            // col[ 7]: MonthlyItemIcon
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_MONTHLY_ITEM_ICON);
            strDic.Add(KEY_MONTHLY_ITEM_ICON, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_MONTHLY_ITEM_ICON], KEY_MONTHLY_ITEM_ICON);
            // The icon is kept as text in all three places: the scratch string, strCol[7] and
            // _MonthlyItemIcon.
            obj.GetFieldUnescape(ref _MonthlyItemIcon, KEY_MONTHLY_ITEM_ICON);

            // col[ 8]: DayItemId1
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_1);
            strDic.Add(KEY_DAY_ITEM_ID_1, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_1], KEY_DAY_ITEM_ID_1);
            // From here on, columns alternate between id and count for each day. Day d's id is
            // column 8+2(d-1) and is stored at _DayItemId[d-1]. For day 1, that is column 8 and
            // slot 0.
            obj.GetField(ref _DayItemId[0], KEY_DAY_ITEM_ID_1);

            // col[ 9]: DayItemNum1
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_1);
            strDic.Add(KEY_DAY_ITEM_NUM_1, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_1], KEY_DAY_ITEM_NUM_1);
            // Day 1's count is column 9 and goes to _DayItemNum[0], the slot
            // GetDayItemNumByIndex(0) returns.
            obj.GetField(ref _DayItemNum[0], KEY_DAY_ITEM_NUM_1);

            // col[10]: DayItemId2
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_2);
            strDic.Add(KEY_DAY_ITEM_ID_2, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_2], KEY_DAY_ITEM_ID_2);
            obj.GetField(ref _DayItemId[1], KEY_DAY_ITEM_ID_2);

            // col[11]: DayItemNum2
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_2);
            strDic.Add(KEY_DAY_ITEM_NUM_2, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_2], KEY_DAY_ITEM_NUM_2);
            obj.GetField(ref _DayItemNum[1], KEY_DAY_ITEM_NUM_2);

            // col[12]: DayItemId3
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_3);
            strDic.Add(KEY_DAY_ITEM_ID_3, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_3], KEY_DAY_ITEM_ID_3);
            obj.GetField(ref _DayItemId[2], KEY_DAY_ITEM_ID_3);

            // col[13]: DayItemNum3
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_3);
            strDic.Add(KEY_DAY_ITEM_NUM_3, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_3], KEY_DAY_ITEM_NUM_3);
            obj.GetField(ref _DayItemNum[2], KEY_DAY_ITEM_NUM_3);

            // col[14]: DayItemId4
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_4);
            strDic.Add(KEY_DAY_ITEM_ID_4, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_4], KEY_DAY_ITEM_ID_4);
            obj.GetField(ref _DayItemId[3], KEY_DAY_ITEM_ID_4);

            // col[15]: DayItemNum4
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_4);
            strDic.Add(KEY_DAY_ITEM_NUM_4, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_4], KEY_DAY_ITEM_NUM_4);
            obj.GetField(ref _DayItemNum[3], KEY_DAY_ITEM_NUM_4);

            // col[16]: DayItemId5
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_5);
            strDic.Add(KEY_DAY_ITEM_ID_5, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_5], KEY_DAY_ITEM_ID_5);
            obj.GetField(ref _DayItemId[4], KEY_DAY_ITEM_ID_5);

            // col[17]: DayItemNum5
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_5);
            strDic.Add(KEY_DAY_ITEM_NUM_5, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_5], KEY_DAY_ITEM_NUM_5);
            obj.GetField(ref _DayItemNum[4], KEY_DAY_ITEM_NUM_5);

            // col[18]: DayItemId6
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_6);
            strDic.Add(KEY_DAY_ITEM_ID_6, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_6], KEY_DAY_ITEM_ID_6);
            obj.GetField(ref _DayItemId[5], KEY_DAY_ITEM_ID_6);

            // col[19]: DayItemNum6
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_6);
            strDic.Add(KEY_DAY_ITEM_NUM_6, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_6], KEY_DAY_ITEM_NUM_6);
            obj.GetField(ref _DayItemNum[5], KEY_DAY_ITEM_NUM_6);

            // col[20]: DayItemId7
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_7);
            strDic.Add(KEY_DAY_ITEM_ID_7, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_7], KEY_DAY_ITEM_ID_7);
            obj.GetField(ref _DayItemId[6], KEY_DAY_ITEM_ID_7);

            // col[21]: DayItemNum7
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_7);
            strDic.Add(KEY_DAY_ITEM_NUM_7, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_7], KEY_DAY_ITEM_NUM_7);
            obj.GetField(ref _DayItemNum[6], KEY_DAY_ITEM_NUM_7);

            // col[22]: DayItemId8
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_8);
            strDic.Add(KEY_DAY_ITEM_ID_8, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_8], KEY_DAY_ITEM_ID_8);
            obj.GetField(ref _DayItemId[7], KEY_DAY_ITEM_ID_8);

            // col[23]: DayItemNum8
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_8);
            strDic.Add(KEY_DAY_ITEM_NUM_8, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_8], KEY_DAY_ITEM_NUM_8);
            obj.GetField(ref _DayItemNum[7], KEY_DAY_ITEM_NUM_8);

            // col[24]: DayItemId9
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_9);
            strDic.Add(KEY_DAY_ITEM_ID_9, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_9], KEY_DAY_ITEM_ID_9);
            obj.GetField(ref _DayItemId[8], KEY_DAY_ITEM_ID_9);

            // col[25]: DayItemNum9
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_9);
            strDic.Add(KEY_DAY_ITEM_NUM_9, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_9], KEY_DAY_ITEM_NUM_9);
            obj.GetField(ref _DayItemNum[8], KEY_DAY_ITEM_NUM_9);

            // col[26]: DayItemId10
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_10);
            strDic.Add(KEY_DAY_ITEM_ID_10, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_10], KEY_DAY_ITEM_ID_10);
            // As a check of the formula, day 10's id is column 8+2×9 = 26, matching
            // ID_DAY_ITEM_ID_10, and it lands in slot 9.
            obj.GetField(ref _DayItemId[9], KEY_DAY_ITEM_ID_10);

            // col[27]: DayItemNum10
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_10);
            strDic.Add(KEY_DAY_ITEM_NUM_10, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_10], KEY_DAY_ITEM_NUM_10);
            // Day 10's count is column 27 and slot 9. It pairs with the id stored just above.
            obj.GetField(ref _DayItemNum[9], KEY_DAY_ITEM_NUM_10);

            // col[28]: DayItemId11
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_11);
            strDic.Add(KEY_DAY_ITEM_ID_11, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_11], KEY_DAY_ITEM_ID_11);
            obj.GetField(ref _DayItemId[10], KEY_DAY_ITEM_ID_11);

            // col[29]: DayItemNum11
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_11);
            strDic.Add(KEY_DAY_ITEM_NUM_11, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_11], KEY_DAY_ITEM_NUM_11);
            obj.GetField(ref _DayItemNum[10], KEY_DAY_ITEM_NUM_11);

            // col[30]: DayItemId12
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_12);
            strDic.Add(KEY_DAY_ITEM_ID_12, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_12], KEY_DAY_ITEM_ID_12);
            obj.GetField(ref _DayItemId[11], KEY_DAY_ITEM_ID_12);

            // col[31]: DayItemNum12
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_12);
            strDic.Add(KEY_DAY_ITEM_NUM_12, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_12], KEY_DAY_ITEM_NUM_12);
            obj.GetField(ref _DayItemNum[11], KEY_DAY_ITEM_NUM_12);

            // col[32]: DayItemId13
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_13);
            strDic.Add(KEY_DAY_ITEM_ID_13, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_13], KEY_DAY_ITEM_ID_13);
            obj.GetField(ref _DayItemId[12], KEY_DAY_ITEM_ID_13);

            // col[33]: DayItemNum13
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_13);
            strDic.Add(KEY_DAY_ITEM_NUM_13, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_13], KEY_DAY_ITEM_NUM_13);
            obj.GetField(ref _DayItemNum[12], KEY_DAY_ITEM_NUM_13);

            // col[34]: DayItemId14
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_14);
            strDic.Add(KEY_DAY_ITEM_ID_14, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_14], KEY_DAY_ITEM_ID_14);
            obj.GetField(ref _DayItemId[13], KEY_DAY_ITEM_ID_14);

            // col[35]: DayItemNum14
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_14);
            strDic.Add(KEY_DAY_ITEM_NUM_14, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_14], KEY_DAY_ITEM_NUM_14);
            obj.GetField(ref _DayItemNum[13], KEY_DAY_ITEM_NUM_14);

            // col[36]: DayItemId15
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_15);
            strDic.Add(KEY_DAY_ITEM_ID_15, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_15], KEY_DAY_ITEM_ID_15);
            obj.GetField(ref _DayItemId[14], KEY_DAY_ITEM_ID_15);

            // col[37]: DayItemNum15
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_15);
            strDic.Add(KEY_DAY_ITEM_NUM_15, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_15], KEY_DAY_ITEM_NUM_15);
            obj.GetField(ref _DayItemNum[14], KEY_DAY_ITEM_NUM_15);

            // col[38]: DayItemId16
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_16);
            strDic.Add(KEY_DAY_ITEM_ID_16, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_16], KEY_DAY_ITEM_ID_16);
            obj.GetField(ref _DayItemId[15], KEY_DAY_ITEM_ID_16);

            // col[39]: DayItemNum16
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_16);
            strDic.Add(KEY_DAY_ITEM_NUM_16, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_16], KEY_DAY_ITEM_NUM_16);
            obj.GetField(ref _DayItemNum[15], KEY_DAY_ITEM_NUM_16);

            // col[40]: DayItemId17
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_17);
            strDic.Add(KEY_DAY_ITEM_ID_17, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_17], KEY_DAY_ITEM_ID_17);
            obj.GetField(ref _DayItemId[16], KEY_DAY_ITEM_ID_17);

            // col[41]: DayItemNum17
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_17);
            strDic.Add(KEY_DAY_ITEM_NUM_17, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_17], KEY_DAY_ITEM_NUM_17);
            obj.GetField(ref _DayItemNum[16], KEY_DAY_ITEM_NUM_17);

            // col[42]: DayItemId18
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_18);
            strDic.Add(KEY_DAY_ITEM_ID_18, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_18], KEY_DAY_ITEM_ID_18);
            obj.GetField(ref _DayItemId[17], KEY_DAY_ITEM_ID_18);

            // col[43]: DayItemNum18
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_18);
            strDic.Add(KEY_DAY_ITEM_NUM_18, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_18], KEY_DAY_ITEM_NUM_18);
            obj.GetField(ref _DayItemNum[17], KEY_DAY_ITEM_NUM_18);

            // col[44]: DayItemId19
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_19);
            strDic.Add(KEY_DAY_ITEM_ID_19, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_19], KEY_DAY_ITEM_ID_19);
            obj.GetField(ref _DayItemId[18], KEY_DAY_ITEM_ID_19);

            // col[45]: DayItemNum19
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_19);
            strDic.Add(KEY_DAY_ITEM_NUM_19, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_19], KEY_DAY_ITEM_NUM_19);
            obj.GetField(ref _DayItemNum[18], KEY_DAY_ITEM_NUM_19);

            // col[46]: DayItemId20
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_20);
            strDic.Add(KEY_DAY_ITEM_ID_20, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_20], KEY_DAY_ITEM_ID_20);
            obj.GetField(ref _DayItemId[19], KEY_DAY_ITEM_ID_20);

            // col[47]: DayItemNum20
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_20);
            strDic.Add(KEY_DAY_ITEM_NUM_20, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_20], KEY_DAY_ITEM_NUM_20);
            obj.GetField(ref _DayItemNum[19], KEY_DAY_ITEM_NUM_20);

            // col[48]: DayItemId21
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_21);
            strDic.Add(KEY_DAY_ITEM_ID_21, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_21], KEY_DAY_ITEM_ID_21);
            obj.GetField(ref _DayItemId[20], KEY_DAY_ITEM_ID_21);

            // col[49]: DayItemNum21
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_21);
            strDic.Add(KEY_DAY_ITEM_NUM_21, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_21], KEY_DAY_ITEM_NUM_21);
            obj.GetField(ref _DayItemNum[20], KEY_DAY_ITEM_NUM_21);

            // col[50]: DayItemId22
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_22);
            strDic.Add(KEY_DAY_ITEM_ID_22, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_22], KEY_DAY_ITEM_ID_22);
            obj.GetField(ref _DayItemId[21], KEY_DAY_ITEM_ID_22);

            // col[51]: DayItemNum22
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_22);
            strDic.Add(KEY_DAY_ITEM_NUM_22, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_22], KEY_DAY_ITEM_NUM_22);
            obj.GetField(ref _DayItemNum[21], KEY_DAY_ITEM_NUM_22);

            // col[52]: DayItemId23
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_23);
            strDic.Add(KEY_DAY_ITEM_ID_23, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_23], KEY_DAY_ITEM_ID_23);
            obj.GetField(ref _DayItemId[22], KEY_DAY_ITEM_ID_23);

            // col[53]: DayItemNum23
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_23);
            strDic.Add(KEY_DAY_ITEM_NUM_23, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_23], KEY_DAY_ITEM_NUM_23);
            obj.GetField(ref _DayItemNum[22], KEY_DAY_ITEM_NUM_23);

            // col[54]: DayItemId24
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_24);
            strDic.Add(KEY_DAY_ITEM_ID_24, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_24], KEY_DAY_ITEM_ID_24);
            obj.GetField(ref _DayItemId[23], KEY_DAY_ITEM_ID_24);

            // col[55]: DayItemNum24
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_24);
            strDic.Add(KEY_DAY_ITEM_NUM_24, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_24], KEY_DAY_ITEM_NUM_24);
            obj.GetField(ref _DayItemNum[23], KEY_DAY_ITEM_NUM_24);

            // col[56]: DayItemId25
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_25);
            strDic.Add(KEY_DAY_ITEM_ID_25, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_25], KEY_DAY_ITEM_ID_25);
            obj.GetField(ref _DayItemId[24], KEY_DAY_ITEM_ID_25);

            // col[57]: DayItemNum25
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_25);
            strDic.Add(KEY_DAY_ITEM_NUM_25, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_25], KEY_DAY_ITEM_NUM_25);
            obj.GetField(ref _DayItemNum[24], KEY_DAY_ITEM_NUM_25);

            // col[58]: DayItemId26
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_26);
            strDic.Add(KEY_DAY_ITEM_ID_26, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_26], KEY_DAY_ITEM_ID_26);
            obj.GetField(ref _DayItemId[25], KEY_DAY_ITEM_ID_26);

            // col[59]: DayItemNum26
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_26);
            strDic.Add(KEY_DAY_ITEM_NUM_26, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_26], KEY_DAY_ITEM_NUM_26);
            obj.GetField(ref _DayItemNum[25], KEY_DAY_ITEM_NUM_26);

            // col[60]: DayItemId27
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_27);
            strDic.Add(KEY_DAY_ITEM_ID_27, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_27], KEY_DAY_ITEM_ID_27);
            obj.GetField(ref _DayItemId[26], KEY_DAY_ITEM_ID_27);

            // col[61]: DayItemNum27
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_27);
            strDic.Add(KEY_DAY_ITEM_NUM_27, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_27], KEY_DAY_ITEM_NUM_27);
            obj.GetField(ref _DayItemNum[26], KEY_DAY_ITEM_NUM_27);

            // col[62]: DayItemId28
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_28);
            strDic.Add(KEY_DAY_ITEM_ID_28, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_28], KEY_DAY_ITEM_ID_28);
            obj.GetField(ref _DayItemId[27], KEY_DAY_ITEM_ID_28);

            // col[63]: DayItemNum28
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_28);
            strDic.Add(KEY_DAY_ITEM_NUM_28, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_28], KEY_DAY_ITEM_NUM_28);
            obj.GetField(ref _DayItemNum[27], KEY_DAY_ITEM_NUM_28);

            // col[64]: DayItemId29
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_29);
            strDic.Add(KEY_DAY_ITEM_ID_29, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_29], KEY_DAY_ITEM_ID_29);
            obj.GetField(ref _DayItemId[28], KEY_DAY_ITEM_ID_29);

            // col[65]: DayItemNum29
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_29);
            strDic.Add(KEY_DAY_ITEM_NUM_29, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_29], KEY_DAY_ITEM_NUM_29);
            obj.GetField(ref _DayItemNum[28], KEY_DAY_ITEM_NUM_29);

            // col[66]: DayItemId30
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_30);
            strDic.Add(KEY_DAY_ITEM_ID_30, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_30], KEY_DAY_ITEM_ID_30);
            obj.GetField(ref _DayItemId[29], KEY_DAY_ITEM_ID_30);

            // col[67]: DayItemNum30
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_30);
            strDic.Add(KEY_DAY_ITEM_NUM_30, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_30], KEY_DAY_ITEM_NUM_30);
            obj.GetField(ref _DayItemNum[29], KEY_DAY_ITEM_NUM_30);

            // col[68]: DayItemId31
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_ID_31);
            strDic.Add(KEY_DAY_ITEM_ID_31, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_ID_31], KEY_DAY_ITEM_ID_31);
            // Day 31's id is column 8+2×30 = 68 and slot 30, the last index both the array and the
            // getter accept.
            obj.GetField(ref _DayItemId[30], KEY_DAY_ITEM_ID_31);

            // col[69]: DayItemNum31
            fieldValue = string.Empty;
            obj.GetFieldUnescape(ref fieldValue, KEY_DAY_ITEM_NUM_31);
            strDic.Add(KEY_DAY_ITEM_NUM_31, fieldValue);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_DAY_ITEM_NUM_31], KEY_DAY_ITEM_NUM_31);
            // The final column, 69, is MAX_RECORD minus one, so every strCol slot has now had its
            // read.
            obj.GetField(ref _DayItemNum[30], KEY_DAY_ITEM_NUM_31);
        }

        /// <summary>
        /// Returns a column's raw text by its KEY_ name, for example GetValue(KEY_MONTH). Load must
        /// have run first, because strDic is null before that and the lookup would throw.
        /// </summary>
        public string GetValue(string key)
        {
            string value = string.Empty;
            // TryGetValue writes to the out parameter on both paths. An unknown key therefore
            // returns null, not the empty string assigned just above.
            this.strDic.TryGetValue(key, out value);
            return value;
        }
    }

    /// <summary>
    /// The table name returned by GetInstanceFile. It is the same text as the summary on the class.
    /// </summary>
    const string TAB_FILE_DATA = "monthly_sign_in";

    /// <summary>
    /// The rows in the order of the JSON array, including every row that loaded before any failure
    /// in LoadTable.
    /// </summary>
    List<Entry> _entries = new List<Entry>();
    /// <summary>
    /// The same Entry objects keyed by Id, so a lookup in either collection reaches the same
    /// instance.
    /// </summary>
    Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

    /// <summary>
    /// Returns the list itself, not a copy. Adding or removing items through it changes this
    /// table's list but leaves _entryByID as it was.
    /// </summary>
    public List<Entry> entries
    {
        get { return _entries; }
    }

    /// <summary>
    /// 通过ID查找实体
    /// </summary>
    public Entry GetEntryByID(int id)
    {
        // An unknown id, and any id before LoadTable has run, takes the fall-through path and
        // yields null. Callers must check the result.
        Entry entry = null;
        if (_entryByID.TryGetValue(id, out entry))
        {
            return entry;
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the table from JSON text that must be an array of row objects. Clearing first means
    /// a parse failure leaves an empty table rather than stale rows. A duplicate Id makes
    /// _entryByID.Add throw after earlier rows were stored, so the table is then left half loaded.
    /// </summary>
    public void LoadTable(string content)
    {
        _entries.Clear();
        _entryByID.Clear();
        // LoadFromStr catches its own exceptions and returns null, so a malformed string reaches
        // the null check below rather than throwing here.
        JSONObject jsonNode = this.LoadFromStr(content);
        // A null node skips loading entirely. The call then returns normally with both collections
        // empty, and the only trace is the logged error.
        if (jsonNode != null)
        {
            // A single object or scalar at the root is rejected, because the loop below indexes
            // the node by position as a list of rows.
            if (jsonNode.type != JSONObject.Type.ARRAY)
            {
                // The message includes the actual root type found in place of the array, so a
                // wrong file shape can be recognised from the exception text.
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonNode.type);
            }

            // Count is the number of elements in the array. An empty array runs no iterations and
            // leaves the table empty without error.
            for (int i = 0; i < jsonNode.Count; i++)
            {
                // Each row gets a fresh Entry, so no typed field or array carries over from a
                // previous row.
                Entry entry = new Entry();
                entry.Load(jsonNode[i]);
                // Indexing by Id happens before the list append. A row with a duplicate Id
                // therefore throws before it reaches _entries, while earlier rows stay in both
                // collections.
                _entryByID.Add(entry.Id, entry);
                _entries.Add(entry);
            }
        }
    }

    /// <summary>
    /// Parses the text into a JSONObject. Any exception from JSONObject.Create is logged through
    /// Unity's Debug.LogError and turned into a null return instead of being passed to the caller.
    /// </summary>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            // The extra arguments are passed as fixed literals, so every table parsed here uses
            // the same parse settings.
            JSONObject jsonNode = JSONObject.Create(jsonStr, -2, false, false);
            return jsonNode;
        }
        catch (Exception e)
        {
            // Only the exception message is logged, without the stack trace or the input text.
            Debug.LogError(e.Message);
            // Null is the failure signal that LoadTable checks before it looks at the node's type.
            return null;
        }
    }
}
