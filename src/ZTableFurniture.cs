/*
 * Loads a JSON array of furniture rows into Entry objects and keeps them both in load order and
 * keyed by their integer id. LoadTable is the only path that fills the table. It clears both
 * collections, parses the text through LoadFromStr, and has each array element fill a fresh Entry
 * before indexing it. Each Entry keeps its six columns three ways: as typed values behind
 * read-only properties, as raw text in strCol by column position, and as raw text in a key map
 * that GetValue reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ZTableFurniture : ZTableInterface
{
    /// <summary>
    /// Column keys used by Entry.Load; a key passed to GetValue must equal one of these strings
    /// exactly to find anything.
    /// </summary>
    public static readonly string KEY_ID                   = "id";
    public static readonly string KEY_NAME                 = "name";
    public static readonly string KEY_BEAUTY               = "beauty";
    public static readonly string KEY_TITLE                = "title";
    public static readonly string KEY_ICON                 = "icon";
    public static readonly string KEY_ART_RES              = "art_res";

    /// <summary>
    /// Column positions: each value is the strCol slot Load fills for that key, and MAX_RECORD
    /// comes out as 6, the size of strCol.
    /// </summary>
    public enum _ID
    {
        // Inalid index
        INVLAID_INDEX               = -1,     // 未知
        ID_ID                       = 0,      // id
        ID_NAME                     = 1,      // name
        ID_BEAUTY                   = 2,      // beauty
        ID_TITLE                    = 3,      // title
        ID_ICON                     = 4,      // icon
        ID_ART_RES                  = 5,      // art_res
        MAX_RECORD
    };

    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    // Table
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
       
    private const string TAB_FILE_DATA  = "furniture";
    /// <summary>
    /// Both collections hold the same Entry instances, and every LoadTable clears them together, so
    /// they stay in step.
    /// </summary>
    private List<Entry> _entries        = new List<Entry>();
    private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

    public ZTableFurniture()
    {
    }

    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    /// <summary>
    /// Returns the live list, not a copy, so a caller that adds or removes items changes the
    /// table's own list while _entryByID stays as it was.
    /// </summary>
    public List<Entry> entries
    {
        get { return _entries; }
    }

    /// <summary>
    /// Returns null for an id that was never loaded, including before the first LoadTable.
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

    public void LoadTable(string content)
    {
        // Clearing first makes a reload replace the old rows instead of appending to them; if
        // parsing then fails, the table is left empty.
        _entries.Clear();
        _entryByID.Clear();

        JSONObject jsObj = LoadFromStr(content);
        // A null here comes from LoadFromStr, which logs any exception from JSONObject.Create and
        // returns null, so unparsable text gives an empty table rather than an exception.
        if (jsObj != null)
        {
            // JSON that parses but is not an array, such as a single object, is rejected with a
            // ZTableException naming the type found.
            if (jsObj.type != JSONObject.Type.ARRAY)
            {
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsObj.type);
            }
            for (int i = 0; i < jsObj.Count; ++i)
            {
                Entry entry = new Entry();
                entry.Load(jsObj[i]);          
                // Dictionary.Add throws on a repeated id, which ends the loop; the duplicate stays
                // out of both collections because the list add comes after, and the rows before it
                // remain loaded.
                _entryByID.Add(entry.Id, entry);
                _entries.Add(entry);
            }
        }
    }
    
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
        private int _Id;                // id
        private string _Name;           // name
        private int _Beauty;            // beauty
        private string _Title;          // title
        private string _Icon;           // icon
        private string _ArtRes;         // art_res

        /// <summary>
        /// Indexed by _ID value: for example strCol[(int)_ID.ID_BEAUTY], slot 2, holds the beauty
        /// text as read before integer conversion.
        /// </summary>
        public string[] strCol;
        private Dictionary<string, string> strDic; // 用于存储源字符串

        public int Id                                   { get { return _Id; } } 
        public string Name                              { get { return _Name; } } 
        public int Beauty                               { get { return _Beauty; } } 
        public string Title                             { get { return _Title; } } 
        public string Icon                              { get { return _Icon; } } 
        public string ArtRes                            { get { return _ArtRes; } } 

        /// <summary>
        /// Fills the entry from one array element. Each column is read twice as unescaped text,
        /// once into strDic and once into its strCol slot, and then a third time into the typed
        /// field: GetField for the int columns id and beauty, GetFieldUnescape for the string
        /// columns.
        /// </summary>
        public void Load(JSONObject obj)
        {
            // 初始化字符串数组
            strCol = new string[6];
            int i;
            for(i = 0; i < 6; ++i)
            {
                strCol[i] = string.Empty;
            }

            // 初始化字典
            strDic = new Dictionary<string, string>();

            string tmpStr = string.Empty;

            // id
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurniture.KEY_ID, string.Empty);
            // Add would throw on a repeated key; that cannot happen here, because strDic is
            // recreated at the start of each Load and the six keys differ.
            strDic.Add(ZTableFurniture.KEY_ID, tmpStr);
            obj.GetFieldUnescape(ref strCol[0], ZTableFurniture.KEY_ID, string.Empty);
            obj.GetField(ref _Id, ZTableFurniture.KEY_ID);
            
            // name
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurniture.KEY_NAME, string.Empty);
            strDic.Add(ZTableFurniture.KEY_NAME, tmpStr);
            obj.GetFieldUnescape(ref strCol[1], ZTableFurniture.KEY_NAME, string.Empty);
            obj.GetFieldUnescape(ref _Name, ZTableFurniture.KEY_NAME, string.Empty);
            
            // beauty
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurniture.KEY_BEAUTY, string.Empty);
            strDic.Add(ZTableFurniture.KEY_BEAUTY, tmpStr);
            obj.GetFieldUnescape(ref strCol[2], ZTableFurniture.KEY_BEAUTY, string.Empty);
            obj.GetField(ref _Beauty, ZTableFurniture.KEY_BEAUTY);
            
            // title
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurniture.KEY_TITLE, string.Empty);
            strDic.Add(ZTableFurniture.KEY_TITLE, tmpStr);
            obj.GetFieldUnescape(ref strCol[3], ZTableFurniture.KEY_TITLE, string.Empty);
            obj.GetFieldUnescape(ref _Title, ZTableFurniture.KEY_TITLE, string.Empty);
            
            // icon
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurniture.KEY_ICON, string.Empty);
            strDic.Add(ZTableFurniture.KEY_ICON, tmpStr);
            obj.GetFieldUnescape(ref strCol[4], ZTableFurniture.KEY_ICON, string.Empty);
            obj.GetFieldUnescape(ref _Icon, ZTableFurniture.KEY_ICON, string.Empty);
            
            // art_res
            tmpStr = string.Empty;
            obj.GetFieldUnescape(ref tmpStr, ZTableFurniture.KEY_ART_RES, string.Empty);
            strDic.Add(ZTableFurniture.KEY_ART_RES, tmpStr);
            obj.GetFieldUnescape(ref strCol[5], ZTableFurniture.KEY_ART_RES, string.Empty);
            obj.GetFieldUnescape(ref _ArtRes, ZTableFurniture.KEY_ART_RES, string.Empty);
            


        }

        /// <summary>
        /// Needs Load to have run, since strDic is only created there. An unknown key yields null,
        /// because TryGetValue overwrites the string.Empty start value with the default on a miss.
        /// </summary>
        public string GetValue(string key)
        {
            string value = string.Empty;
            strDic.TryGetValue(key, out value);
            return value;
        }
    }
}
