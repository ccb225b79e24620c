/*
 * Loads a JSON array of seven-day login rows into Entry objects, kept both in file order and in a
 * dictionary keyed by id. LoadTable clears both collections, parses the text through LoadFromStr
 * and calls Entry.Load on each array element. Each Entry keeps typed column values plus the raw
 * unescaped text of every column, stored by column name and by column index.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class ZTable7daysLogin : ZTableInterface
{
#region Fields
  private List<Entry> _entries = new List<Entry>();
  private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();
  #endregion
  
#region Methods

  
  /// <summary>
  /// Returned by GetInstanceFile as the name of this table's data.
  /// </summary>
  private const string TAB_FILE_DATA = "7days_login";
  
  public string GetInstanceFile()
  {
    return TAB_FILE_DATA;
  }

  /// <summary>
  /// Column indices into strCol; MAX_RECORD is the column count and sizes that array.
  /// </summary>
  public enum _ID
  {
    INVLAID_INDEX = -1,
    ID_ID = 0,
    ID_NAME = 1,
    ID_ITEM_ID = 2,
    ID_ITEM_NUM = 3,
    ID_REWARD_ICON_RES = 4,
    MAX_RECORD = 5
  };
  public class Entry
  {
    private int _Id;
        /// <summary>
        /// This property represents the '<c>id</c>' column.
        /// </summary>


        public int Id
        {
            get { return _Id; }
        }

    private string _Name;
        /// <summary>
        /// This property represents the '<c>name</c>' column.
        /// </summary>


        public string Name
        {
            get { return _Name; }
        }

    private int _ItemId;
        /// <summary>
        /// This property represents the '<c>item_id</c>' column.
        /// </summary>


        public int ItemId
        {
            get { return _ItemId; }
        }

    private int _ItemNum;
        /// <summary>
        /// This property represents the '<c>item_num</c>' column.
        /// </summary>


        public int ItemNum
        {
            get { return _ItemNum; }
        }

    private string _RewardIconRes;
        /// <summary>
        /// This property represents the '<c>reward_icon_res</c>' column.
        /// </summary>


        public string RewardIconRes
        {
            get { return _RewardIconRes; }
        }


    /// <summary>
    /// Raw column text by _ID index, e.g. strCol[2] holds the item_id text; each slot is set to an
    /// empty string before the reads.
    /// </summary>
    public string[] strCol;
    /// <summary>
    /// Raw column text keyed by column name; filled only by Load, so GetValue needs Load to have
    /// run first.
    /// </summary>
    System.Collections.Generic.Dictionary<string, string> strDic;
    public void Load(JSONObject obj)
    {
      // Each column is read three times: raw text into strDic, raw text into strCol, then the
      // typed value into the property's field. The dictionary is rebuilt on every call, so a
      // second Load replaces the old values rather than failing on Add.
      strCol = new string[(int)_ID.MAX_RECORD];
      for(int i = 0;i < (int)_ID.MAX_RECORD;i++)
      {
        strCol[i] = string.Empty;
      }
      strDic = new System.Collections.Generic.Dictionary<string, string>();
      string attrValue = string.Empty;
      
      attrValue = string.Empty;
      obj.GetFieldUnescape(ref attrValue, KEY_ID, string.Empty);
      strDic.Add(KEY_ID, attrValue);
      obj.GetFieldUnescape(ref strCol[0], KEY_ID, string.Empty);
      obj.GetField(ref _Id, KEY_ID);

      attrValue = string.Empty;
      obj.GetFieldUnescape(ref attrValue, KEY_NAME, string.Empty);
      strDic.Add(KEY_NAME, attrValue);
      obj.GetFieldUnescape(ref strCol[1], KEY_NAME, string.Empty);
      obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);

      attrValue = string.Empty;
      obj.GetFieldUnescape(ref attrValue, KEY_ITEM_ID, string.Empty);
      strDic.Add(KEY_ITEM_ID, attrValue);
      obj.GetFieldUnescape(ref strCol[2], KEY_ITEM_ID, string.Empty);
      obj.GetField(ref _ItemId, KEY_ITEM_ID);

      attrValue = string.Empty;
      obj.GetFieldUnescape(ref attrValue, KEY_ITEM_NUM, string.Empty);
      strDic.Add(KEY_ITEM_NUM, attrValue);
      obj.GetFieldUnescape(ref strCol[3], KEY_ITEM_NUM, string.Empty);
      obj.GetField(ref _ItemNum, KEY_ITEM_NUM);

      attrValue = string.Empty;
      obj.GetFieldUnescape(ref attrValue, KEY_REWARD_ICON_RES, string.Empty);
      strDic.Add(KEY_REWARD_ICON_RES, attrValue);
      obj.GetFieldUnescape(ref strCol[4], KEY_REWARD_ICON_RES, string.Empty);
      obj.GetFieldUnescape(ref _RewardIconRes, KEY_REWARD_ICON_RES, string.Empty);

    }
    
    public string GetValue(string key)
    {
        string result = string.Empty;
        // For a key missing from strDic, TryGetValue resets result to null, so unknown keys return
        // null rather than an empty string.
        strDic.TryGetValue(key, out result);
        return result;
    }
  }

  
  /// <summary>
  /// Column names shared by Entry.Load and by GetValue lookups.
  /// </summary>
  public static readonly string KEY_ID = "id";
  public static readonly string KEY_NAME = "name";
  public static readonly string KEY_ITEM_ID = "item_id";
  public static readonly string KEY_ITEM_NUM = "item_num";
  public static readonly string KEY_REWARD_ICON_RES = "reward_icon_res";
#endregion

#region Properties
    /// <summary>
    /// This property represents the entries sheet.
    /// </summary>


    public List<Entry> entries
    {
        get { return _entries; }
    }
#endregion

#region Indexers
    /// <summary>
    /// This is a lookup that allows accessing entries.
    /// The given parameter should be an int value
    /// which matches the record's ID field.
    /// </summary>
    /// <param name="id">the ID of the entry to find</param>
    /// <returns>the found entry or null if not</returns>


    public Entry GetEntryByID(int id)
    {
        Entry ret = null;
        _entryByID.TryGetValue(id, out ret);
        return ret;
    }
#endregion


    public void LoadTable(string content)
    {
    // Old rows are cleared before parsing, so a parse failure (LoadFromStr returning null) leaves
    // the table empty. A non-array root throws ZTableException. A repeated id makes Dictionary.Add
    // throw, and the rows read before it stay in both collections.
    _entries.Clear();
    _entryByID.Clear();
    JSONObject jsonObj = LoadFromStr(content);
    if (jsonObj != null)
    {
      if (jsonObj.type != JSONObject.Type.ARRAY)
      {
        throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonObj.type);
      }

      //load list
      for (int i = 0; i < jsonObj.Count; ++i)
      {
        Entry newEntry = new Entry();
        newEntry.Load(jsonObj[i]);
        _entryByID.Add(newEntry.Id, newEntry);
        _entries.Add(newEntry);
      }

    }
    }
    public JSONObject LoadFromStr(string jsonStr)
    {
        // Parse exceptions are logged and turned into a null result, which LoadTable treats as
        // nothing to load.
        try
        {
            JSONObject jsonObj = JSONObject.Create(jsonStr, -2, false, false);
            return jsonObj;
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
            return null;
        }
    }
}
