using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// M3全球目标表实现文件
/// </summary>
[System.Serializable]
public class ZTableM3Goal : ZTableInterface
{

    #region 全球属性变量

    /// <summary>
    /// Base name of the source table file for this class, returned by GetInstanceFile.
    /// </summary>
    private const string TAB_FILE_DATA = "m3_goal";
    #endregion

    #region 实现对表的初始化

    /// <summary>
    /// 少用构造函数，使用初始化函数
    /// </summary>
    public ZTableM3Goal()
    {
    }

    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    /// <summary>
    /// Holds the records in source array order. It is kept in step with _entryByID: each record
    /// goes into the dictionary first and into this list right after.
    /// </summary>
    private List<Entry> _entries = new List<Entry>();

    // for those client interested and willing to override our data structures
    /// <summary>
    /// M3 目标容器条目
    /// 
    /// 返回条目容器
    /// </summary>
    public List<Entry> entries { get { return _entries; } }

    /// <summary>
    /// Key is the parsed goal enum. Every id that fails to parse becomes ZLvTarget.NULL, so two
    /// such rows share one key and the second one makes Add throw.
    /// </summary>
    private Dictionary<TaldaVel.ZLvTarget, Entry> _entryByID = new Dictionary<TaldaVel.ZLvTarget, Entry>();

    // lookup interface for value entry with id
    /// <summary>
    /// 获取条目
    /// </summary>
    /// <returns>The entry 根据索引.</returns>
    /// <param name="id">索引</param>
    public Entry GetEntryByID(TaldaVel.ZLvTarget id)
    {
        // Returns null rather than throwing when the id is absent, so callers must check for null.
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
        // Both containers are emptied before parsing. If the text later fails to parse or is not
        // an array, the table stays empty instead of keeping the previous data.
        _entries.Clear();
        _entryByID.Clear();
        // Returns null when parsing throws; the error is logged and the table is left empty.
        JSONObject jsonEntryList = LoadFromStr(content);
        if (jsonEntryList != null)
        {
            // A non-array root is fatal. By this point the old data has already been cleared.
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
                // Dictionary.Add throws on a duplicate Id. Rows loaded before the duplicate stay
                // in both containers, and the rest of the array is skipped.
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
            // A JSONObject.Create failure is caught below and reported only through the log.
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
    //id,name,resource,scale

    /// <summary>
    /// 定义数据表中的关键字
    /// </summary>
    public static readonly string KEY_ID = "id";
    /// <summary>
    /// The KEY_NAME
    /// </summary>
    public static readonly string KEY_NAME = "name";
    /// <summary>
    /// The KEY_RESOURCE
    /// </summary>
    public static readonly string KEY_RESOURCE = "resource";
    /// <summary>
    /// The KEY_SCALE
    /// </summary>
    public static readonly string KEY_SCALE = "scale";

    #region Entry Class

    //Entry,对应后台的每一个目标属性
    /// <summary>
    /// M3 Entry 
    /// 
    /// id,name,resource,scale
    /// </summary>
    public class Entry
    {
        #region 实现表源的获取

        /// <summary>
        /// m3_goal对象的索引(ID:0)
        /// </summary>
        private TaldaVel.ZLvTarget _Id;
        /// <summary>
        /// m3_goal对象的索引(ID:1)
        /// </summary>
        private string _Name;



        /// <summary>
        /// m3_goal对象的索引(ID:2)
        /// </summary>
        private string _Resource;
        /// <summary>
        /// m3_goal对象的索引(ID:3)
        /// </summary>
        private float _Scale;



        /// <summary>
        /// 定义每一行的记录，表示第几行的记录
        /// </summary>
        public string[] strCol = null;
        /// <summary>
        /// 存储表中的字典,包含所有的字段
        /// </summary>
        private Dictionary<string, string> strDic = null;



        #region 字段(ID:0)(Can not set Id)

        public TaldaVel.ZLvTarget Id { get { return _Id; } }

        #endregion

        #region 字段(ID:1)(Can not set Name)

        public string Name { get { return _Name; } }

        #endregion

        #region 字段(ID:2)(Can not set Resource)

        public string Resource { get { return _Resource; } }

        #endregion

        #region 字段(ID:3)(Can not set Scale)

        public float Scale { get { return _Scale; } }

        #endregion



        #endregion
        //Entry时m3_goal文件一行的对应表中每一行的属性解析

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
            // The array has one slot per real column: the enum has 6 members, and subtracting the
            // INVLAID_INDEX and MAX_RECORD sentinels gives 4 slots, indices 0 to 3. Adding an enum
            // member between them grows this array.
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
            // strDic and strCol keep the raw text of every column, including the id string before
            // enum parsing, so GetValue still sees the original spelling.
            obj.GetFieldUnescape(ref str, KEY_ID, string.Empty);
            // The keys are distinct constants, so Add cannot collide within one record. Load
            // builds a new dictionary on every call.
            strDic.Add(KEY_ID, str); // 存储字段数据(Ref Field)

            // 对表的strCol[0]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_ID, string.Empty);
            strCol[0] = str; // 存储字段数据(Array)
            // 对表的strCol[0]进行赋值(@KEY = {KEY})

            try
            {
                // The match ignores case, so "Foo" and "foo" give the same target. Only
                // ArgumentException is handled; an unknown or empty name falls back to NULL and
                // the exception is logged.
                _Id = (TaldaVel.ZLvTarget)Enum.Parse(typeof(TaldaVel.ZLvTarget), obj.GetField(KEY_ID) != null ? obj.GetField(KEY_ID).str : string.Empty, true);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
                _Id = TaldaVel.ZLvTarget.NULL;
            }

            #endregion

            #region Field NAME(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[1]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_NAME, string.Empty);
            strDic.Add(KEY_NAME, str); // 存储字段数据(Ref Field)

            // 对表的strCol[1]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_NAME, string.Empty);
            strCol[1] = str; // 存储字段数据(Array)
            // 对表的strCol[1]进行赋值(@KEY = {KEY})

            obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);
            #endregion

            #region Field RESOURCE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[2]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_RESOURCE, string.Empty);
            strDic.Add(KEY_RESOURCE, str); // 存储字段数据(Ref Field)

            // 对表的strCol[2]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_RESOURCE, string.Empty);
            strCol[2] = str; // 存储字段数据(Array)
            // 对表的strCol[2]进行赋值(@KEY = {KEY})

            obj.GetFieldUnescape(ref _Resource, KEY_RESOURCE, string.Empty);
            #endregion

            #region Field SCALE(0)(ID == int.MaxValue, it's an error to call this function)
            // 对表的strCol[3]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SCALE, string.Empty);
            strDic.Add(KEY_SCALE, str); // 存储字段数据(Ref Field)
            // 对表的strCol[3]进行赋值(enum list like swich enum)
            str = string.Empty;
            obj.GetFieldUnescape(ref str, KEY_SCALE, string.Empty);
            // The strCol index must equal the matching _ID value (ID_SCALE = 3). Otherwise
            // index-based readers get the wrong column.
            strCol[3] = str; // 存储字段数据(Array)

            // 对表的strCol[3]进行赋值(The Field is 'object')
            obj.GetField(ref _Scale, KEY_SCALE);

            #endregion



        }

        /// <summary>
        /// 返回表的不同属性值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            // TryGetValue sets val to null on a miss, so an unknown key returns null, not
            // string.Empty. This method throws if Load has not run yet, because strDic is still
            // null then.
            string val = string.Empty;
            strDic.TryGetValue(key, out val);
            return val;
        }
    }

    #endregion //Entry Class

    #region 字段索引

    /// <summary>
    /// m3_goal表的字段索引
    /// </summary>
    public enum _ID : int
    {
        /// <summary>
        /// The first and last members are sentinels, not columns. Load subtracts 2 from the member
        /// count to size strCol, so both must stay, and every real column must sit between them
        /// with values 0..n-1.
        /// </summary>
        INVLAID_INDEX = -1,
        ID_ID = 0,
        ID_NAME = 1,
        ID_RESOURCE = 2,
        ID_SCALE = 3,
        /// <summary>
        /// This must stay one past the highest column index. Here it is 4, for the columns 0 to 3.
        /// </summary>
        MAX_RECORD = 4,
    }

    #endregion

}
