/*
 * Loads the player name table from a JSON array string and serves its rows by id or in file order.
 * LoadTable clears both caches, parses the text through LoadFromStr, and builds one Entry per
 * array element. Each Entry reads fifteen columns, the integer id and fourteen name strings. It
 * keeps every column three ways: as a read-only property, by position in strCol, and by key in
 * strDic. GetInstanceFile returns the table's file name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.IO;

[Serializable]
public class ZTablePlayerName : ZTableInterface
{
    //表格文件名，用于加载具体表格文件数据路径
    private const string TAB_FILE_DATA = "player_name";

    //缓存每一个实例表格所有数据为一个数组
    List<Entry> _entries = new List<Entry>();
    /// <summary>
    /// Id lookup index kept in step with _entries. Both are filled together in LoadTable.
    /// </summary>
    Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();
    public ZTablePlayerName()
    {
    }

    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    /// <summary>
    /// Returns the cached list itself, so a later LoadTable clears and refills the same list that
    /// any caller still holds.
    /// </summary>
    public List<Entry> entries
    {
        get
        {
            return _entries;
        }
    }


    /// <summary>
    /// Returns null for an id that was not loaded, including before any LoadTable call.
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
/// JSON field names, one per column. Entry.Load reads with them, and GetValue expects them as keys.
/// </summary>
public static readonly string KEY_ID = "id";
public static readonly string KEY_EN_NAME = "en_name";
public static readonly string KEY_CH_NAME = "ch_name";
public static readonly string KEY_CHS_NAME = "chs_name";
public static readonly string KEY_FR_NAME = "fr_name";
public static readonly string KEY_KR_NAME = "kr_name";
public static readonly string KEY_DE_NAME = "de_name";
public static readonly string KEY_JP_NAME = "jp_name";
public static readonly string KEY_ES_NAME = "es_name";
public static readonly string KEY_RU_NAME = "ru_name";
public static readonly string KEY_TH_NAME = "th_name";
public static readonly string KEY_PT_NAME = "pt_name";
public static readonly string KEY_DU_NAME = "du_name";
public static readonly string KEY_IN_NAME = "in_name";
public static readonly string KEY_IT_NAME = "it_name";

    public void LoadTable(string content)
    {
        // Both caches are cleared first, so a reload replaces the rows instead of appending to
        // them.
        _entries.Clear();
		_entryByID.Clear();
            JSONObject jsonObj = LoadFromStr(content);
            // A null result means parsing threw and was logged in LoadFromStr. The table then
            // stays empty and no error is raised.
            if(jsonObj != null)
            {
                // Valid JSON that is not an array, such as a single object, is rejected with an
                // exception.
                if (jsonObj.type != JSONObject.Type.ARRAY)
                {
                    throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}",jsonObj.type);
                }

                for (int i = 0; i < jsonObj.Count; ++i)
                {
                    Entry entry = new Entry();
                    entry.Load(jsonObj[i]);
			        // Dictionary.Add throws on a repeated id. Because the entry goes into the
			        // index before the list, the load stops with earlier rows in both caches and
			        // the duplicate in neither.
			        _entryByID.Add(entry.Id,entry);
                    _entries.Add(entry);
                }
            }
    }
    /// <summary>
    /// Turns any exception from JSONObject.Create into a logged error and a null return, so callers
    /// must check for null.
    /// </summary>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            JSONObject js = JSONObject.Create(jsonStr);
            return js;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Column positions in strCol, in the same order as the KEY constants. MAX_RECORD, 15, is the
    /// column count and sizes the array.
    /// </summary>
    public enum _ID
    {
           INVLAID_INDEX = -1,
ID_ID = 0,
ID_EN_NAME = 1,
ID_CH_NAME = 2,
ID_CHS_NAME = 3,
ID_FR_NAME = 4,
ID_KR_NAME = 5,
ID_DE_NAME = 6,
ID_JP_NAME = 7,
ID_ES_NAME = 8,
ID_RU_NAME = 9,
ID_TH_NAME = 10,
ID_PT_NAME = 11,
ID_DU_NAME = 12,
ID_IN_NAME = 13,
ID_IT_NAME = 14,
        MAX_RECORD = 15,
    };

	/// <summary>
	/// One table row. Its properties are read-only, and only Load sets the backing fields.
	/// </summary>
	public class Entry
	{
		 	private int _Id ;
 	private string _EnName ;
 	private string _ChName ;
 	private string _ChsName ;
 	private string _FrName ;
 	private string _KrName ;
 	private string _DeName ;
 	private string _JpName ;
 	private string _EsName ;
 	private string _RuName ;
 	private string _ThName ;
 	private string _PtName ;
 	private string _DuName ;
 	private string _InName ;
 	private string _ItName ;
       /// <summary>
       /// Indexed by _ID values; for example, strCol[(int)_ID.ID_FR_NAME] is strCol[4].
       /// </summary>
       public string[] strCol;//包含所有以字符串格式存储的字段，便于脚本或者C++对应索引访问
       /// <summary>
       /// Maps each KEY constant to that column's string. It is created only by Load, so it stays
       /// null until Load runs.
       /// </summary>
       private Dictionary<string, string> strDic;//包含所有以字符串格式存储的字段，便于脚本或者C++对应索引访问
	 public Entry()
	{
	}

 	public int Id
	{
		 	get
		 	{
		 		return _Id;
		 	}
	} 	public string EnName
	{
		 	get
		 	{
		 		return _EnName;
		 	}
	} 	public string ChName
	{
		 	get
		 	{
		 		return _ChName;
		 	}
	} 	public string ChsName
	{
		 	get
		 	{
		 		return _ChsName;
		 	}
	} 	public string FrName
	{
		 	get
		 	{
		 		return _FrName;
		 	}
	} 	public string KrName
	{
		 	get
		 	{
		 		return _KrName;
		 	}
	} 	public string DeName
	{
		 	get
		 	{
		 		return _DeName;
		 	}
	} 	public string JpName
	{
		 	get
		 	{
		 		return _JpName;
		 	}
	} 	public string EsName
	{
		 	get
		 	{
		 		return _EsName;
		 	}
	} 	public string RuName
	{
		 	get
		 	{
		 		return _RuName;
		 	}
	} 	public string ThName
	{
		 	get
		 	{
		 		return _ThName;
		 	}
	} 	public string PtName
	{
		 	get
		 	{
		 		return _PtName;
		 	}
	} 	public string DuName
	{
		 	get
		 	{
		 		return _DuName;
		 	}
	} 	public string InName
	{
		 	get
		 	{
		 		return _InName;
		 	}
	} 	public string ItName
	{
		 	get
		 	{
		 		return _ItName;
		 	}
	} 
        public void Load(JSONObject obj)
        {
            // strCol is rebuilt on every Load, and every slot starts as an empty string before the
            // reads.
            strCol = new string[ ( int )_ID.MAX_RECORD ];
            for(int i = 0; i < ( int )_ID.MAX_RECORD; ++i)
            {
                strCol[ i ] = string.Empty;
            }
            strDic = new Dictionary<string, string>();

            string strField = string.Empty; 
            
            strField = string.Empty;
            // Each column is read three times with the same key: into strField for strDic, into
            // its strCol slot, and into its typed field. strField is reset to empty before each
            // read. The id column is read as text too, so strCol and strDic hold it as a string.
            obj.GetFieldUnescape(ref strField, KEY_ID, string.Empty );
            strDic.Add(KEY_ID, strField);
            obj.GetFieldUnescape(ref strCol[0], KEY_ID, string.Empty );
            // GetField fills the integer id that LoadTable uses as the index key.
            obj.GetField(ref _Id, KEY_ID);
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_EN_NAME, string.Empty );
            strDic.Add(KEY_EN_NAME, strField);
            obj.GetFieldUnescape(ref strCol[1], KEY_EN_NAME, string.Empty );
            obj.GetFieldUnescape(ref _EnName, KEY_EN_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_CH_NAME, string.Empty );
            strDic.Add(KEY_CH_NAME, strField);
            obj.GetFieldUnescape(ref strCol[2], KEY_CH_NAME, string.Empty );
            obj.GetFieldUnescape(ref _ChName, KEY_CH_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_CHS_NAME, string.Empty );
            strDic.Add(KEY_CHS_NAME, strField);
            obj.GetFieldUnescape(ref strCol[3], KEY_CHS_NAME, string.Empty );
            obj.GetFieldUnescape(ref _ChsName, KEY_CHS_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_FR_NAME, string.Empty );
            strDic.Add(KEY_FR_NAME, strField);
            obj.GetFieldUnescape(ref strCol[4], KEY_FR_NAME, string.Empty );
            obj.GetFieldUnescape(ref _FrName, KEY_FR_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_KR_NAME, string.Empty );
            strDic.Add(KEY_KR_NAME, strField);
            obj.GetFieldUnescape(ref strCol[5], KEY_KR_NAME, string.Empty );
            obj.GetFieldUnescape(ref _KrName, KEY_KR_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_DE_NAME, string.Empty );
            strDic.Add(KEY_DE_NAME, strField);
            obj.GetFieldUnescape(ref strCol[6], KEY_DE_NAME, string.Empty );
            obj.GetFieldUnescape(ref _DeName, KEY_DE_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_JP_NAME, string.Empty );
            strDic.Add(KEY_JP_NAME, strField);
            obj.GetFieldUnescape(ref strCol[7], KEY_JP_NAME, string.Empty );
            obj.GetFieldUnescape(ref _JpName, KEY_JP_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_ES_NAME, string.Empty );
            strDic.Add(KEY_ES_NAME, strField);
            obj.GetFieldUnescape(ref strCol[8], KEY_ES_NAME, string.Empty );
            obj.GetFieldUnescape(ref _EsName, KEY_ES_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_RU_NAME, string.Empty );
            strDic.Add(KEY_RU_NAME, strField);
            obj.GetFieldUnescape(ref strCol[9], KEY_RU_NAME, string.Empty );
            obj.GetFieldUnescape(ref _RuName, KEY_RU_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_TH_NAME, string.Empty );
            strDic.Add(KEY_TH_NAME, strField);
            obj.GetFieldUnescape(ref strCol[10], KEY_TH_NAME, string.Empty );
            obj.GetFieldUnescape(ref _ThName, KEY_TH_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_PT_NAME, string.Empty );
            strDic.Add(KEY_PT_NAME, strField);
            obj.GetFieldUnescape(ref strCol[11], KEY_PT_NAME, string.Empty );
            obj.GetFieldUnescape(ref _PtName, KEY_PT_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_DU_NAME, string.Empty );
            strDic.Add(KEY_DU_NAME, strField);
            obj.GetFieldUnescape(ref strCol[12], KEY_DU_NAME, string.Empty );
            obj.GetFieldUnescape(ref _DuName, KEY_DU_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_IN_NAME, string.Empty );
            strDic.Add(KEY_IN_NAME, strField);
            obj.GetFieldUnescape(ref strCol[13], KEY_IN_NAME, string.Empty );
            obj.GetFieldUnescape(ref _InName, KEY_IN_NAME, string.Empty );
            strField = string.Empty;
            obj.GetFieldUnescape(ref strField, KEY_IT_NAME, string.Empty );
            strDic.Add(KEY_IT_NAME, strField);
            obj.GetFieldUnescape(ref strCol[14], KEY_IT_NAME, string.Empty );
            obj.GetFieldUnescape(ref _ItName, KEY_IT_NAME, string.Empty );
        }
        /// <summary>
        /// TryGetValue sets its out argument to null when the key is absent, so an unknown key
        /// returns null, not string.Empty. A known key returns the stored column text.
        /// </summary>
        public string GetValue(string key)
        {
            string value = string.Empty;
            strDic.TryGetValue(key, out value);
            return value;
        }
	}
}
