/*
 * Holds the item table in the same layout as the daily quest table. A JSON array is parsed into
 * one Entry per element, indexed in file order and by id. Each value is kept as a name-keyed
 * string, a raw column string and a property. Only Id is numeric; every other column is stored as
 * a string.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZTableItem : ZTableInterface
{
	#region Static Name
    public static readonly string KEY_ID = "id";
    public static readonly string KEY_NAME = "name";
    public static readonly string KEY_TYPE = "type";
    public static readonly string KEY_TYPE_PARAM = "type_param";
    public static readonly string KEY_ICON = "icon";
    public static readonly string KEY_TITLE = "title";
	#endregion

    /// <summary>
    /// Sets the column order of strCol; MAX_RECORD sizes it at six, one slot for each of the six
    /// keys read in Load.
    /// </summary>
    public enum _ID //column id in '*.txt'
    {
        INVLAID_INDEX = -1,
        ID_ID = 0,
        ID_NAME,
        ID_TYPE,
        ID_TYPE_PARAM,
        ID_ICON,
        ID_TITLE,
        MAX_RECORD
    }

    public class Entry
    {

        private int _Id;
        private string _Name;
        /// <summary>
        /// Type and TypeParam are kept as raw text, with no parsing here.
        /// </summary>
        private string _Type;
        private string _TypeParam;
        private string _Icon;
        private string _Title;

		public string[] strCol; //原始行数据
        private Dictionary<string, string> strDic; //名字索引
		#region Property
        public int Id { get { return _Id; } }
        public string Name { get { return _Name; } }
        public string Type { get { return _Type; } }
        public string TypeParam { get { return _TypeParam; } }
        public string Icon { get { return _Icon; } }
        public string Title { get { return _Title; } }
		#endregion

        public void Load(JSONObject obj)
        {
            strCol = new string[(int)ZTableItem._ID.MAX_RECORD];
			for (int i = 0; i < (int)ZTableItem._ID.MAX_RECORD; ++i)
			{
			   strCol[i] = string.Empty;
			}
 
			strDic = new Dictionary<string, string>();			   
            string s = string.Empty;
            s = string.Empty;
            
            // Each key is read as an unescaped string for strDic and strCol, and only the id is
            // also parsed as an int.
            obj.GetFieldUnescape(ref s, ZTableItem.KEY_ID, string.Empty);
			strDic.Add(ZTableItem.KEY_ID, s);
            
            // strCol indices 0 through 5 follow the _ID order.
            obj.GetFieldUnescape(ref strCol[0], ZTableItem.KEY_ID, string.Empty);
            obj.GetField(ref _Id, ZTableItem.KEY_ID, null);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableItem.KEY_NAME, string.Empty);
			strDic.Add(ZTableItem.KEY_NAME, s);
            
            obj.GetFieldUnescape(ref strCol[1], ZTableItem.KEY_NAME, string.Empty);
            obj.GetFieldUnescape(ref _Name, ZTableItem.KEY_NAME, string.Empty);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableItem.KEY_TYPE, string.Empty);
			strDic.Add(ZTableItem.KEY_TYPE, s);
            
            obj.GetFieldUnescape(ref strCol[2], ZTableItem.KEY_TYPE, string.Empty);
            obj.GetFieldUnescape(ref _Type, ZTableItem.KEY_TYPE, string.Empty);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableItem.KEY_TYPE_PARAM, string.Empty);
			strDic.Add(ZTableItem.KEY_TYPE_PARAM, s);
            
            obj.GetFieldUnescape(ref strCol[3], ZTableItem.KEY_TYPE_PARAM, string.Empty);
            obj.GetFieldUnescape(ref _TypeParam, ZTableItem.KEY_TYPE_PARAM, string.Empty);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableItem.KEY_ICON, string.Empty);
			strDic.Add(ZTableItem.KEY_ICON, s);
            
            obj.GetFieldUnescape(ref strCol[4], ZTableItem.KEY_ICON, string.Empty);
            obj.GetFieldUnescape(ref _Icon, ZTableItem.KEY_ICON, string.Empty);
            
            s = string.Empty;
            
            obj.GetFieldUnescape(ref s, ZTableItem.KEY_TITLE, string.Empty);
			strDic.Add(ZTableItem.KEY_TITLE, s);
            
            obj.GetFieldUnescape(ref strCol[5], ZTableItem.KEY_TITLE, string.Empty);
            obj.GetFieldUnescape(ref _Title, ZTableItem.KEY_TITLE, string.Empty);
        }
		
		/// <summary>
		/// Unknown keys return null, because TryGetValue sets the out value to its default.
		/// </summary>
		public string GetValue(string key)
		{
		   string result = string.Empty;
		   strDic.TryGetValue(key, out result);
		   return result;
		}
		
    }

    /// <summary>
    /// Data file name, returned by GetInstanceFile.
    /// </summary>
    const string TAB_FILE_DATA = "item";
    // public getter
    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    List<Entry> _entries = new List<Entry>();
    Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

    public List<Entry> entries { get { return _entries; } }

    /// <summary>
    /// Returns null for unknown ids; the daily task logic checks for null before granting an item.
    /// </summary>
    public Entry GetEntryByID(int id)
    {
        Entry obj = null;
        if (_entryByID.TryGetValue(id, out obj))
            return obj;
        return null;
    }
	// public load method
    public void LoadTable(string content)
    {
        // clear
        _entries.Clear();
        // Cleared first, so calling LoadTable again replaces the table.
        _entryByID.Clear();

        JSONObject jsonObject = LoadFromStr(content);
		// A null result means parsing failed and was logged, and the table stays empty.
		if (jsonObject != null)
        {
            if (jsonObject.type != JSONObject.Type.ARRAY)
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonObject.type);
            for (int i = 0; i < jsonObject.Count; ++i)
            {
                JSONObject col = jsonObject[i];
                ZTableItem.Entry loc_entry = new ZTableItem.Entry();
                loc_entry.Load(col);

                // A duplicate Id makes Dictionary.Add throw, and the earlier rows stay loaded.
                _entryByID.Add(loc_entry.Id, loc_entry);
                _entries.Add(loc_entry);
            }
        }

    }
    
    
    /// <summary>
    /// Catches any parse exception, logs its message and returns null.
    /// </summary>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            JSONObject contObj = JSONObject.Create(jsonStr);
            return contObj;
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
            return null;
        }
    }
}
