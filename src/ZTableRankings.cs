/*
 * Table of ranking rows parsed from a JSON array. LoadTable clears both containers, parses the
 * text and builds one Entry per array element. Each Entry reads every column three ways: as raw
 * text into a map keyed by field name, as raw text into an array indexed by column, and as a typed
 * value into its backing field. Rows can then be reached in file order through entries and by Id
 * through GetEntryByID. The reward columns form three groups of three item and count pairs, read
 * through index getters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO; 

[System.Serializable]
public class ZTableRankings : ZTableInterface
{
/// <summary>
/// JSON field names of the columns; each trailing number is the column's slot in strCol and matches
/// the _ID value of the same name.
/// </summary>
public readonly static string KEY_ID = "id"; 		//0;id
public readonly static string KEY_NAME = "name"; 		//1;name
public readonly static string KEY_LEFT_RANK_REGION = "left_rank_region"; 		//2;左右区分
public readonly static string KEY_RIGHT_RANK_REGION = "right_rank_region"; 		//3;
public readonly static string KEY_RANK_SHOW = "rank_show"; 		//4;用于显示的名次
public readonly static string KEY_LUXURY_ITEM_1 = "luxury_item_1"; 		//5;
public readonly static string KEY_LUXURY_NUM_1 = "luxury_num_1"; 		//6;
public readonly static string KEY_LUXURY_ITEM_2 = "luxury_item_2"; 		//7;
public readonly static string KEY_LUXURY_NUM_2 = "luxury_num_2"; 		//8;
public readonly static string KEY_LUXURY_ITEM_3 = "luxury_item_3"; 		//9;
public readonly static string KEY_LUXURY_NUM_3 = "luxury_num_3"; 		//10;
public readonly static string KEY_LEVEL_ITEM_1 = "level_item_1"; 		//11;
public readonly static string KEY_LEVEL_NUM_1 = "level_num_1"; 		//12;
public readonly static string KEY_LEVEL_ITEM_2 = "level_item_2"; 		//13;
public readonly static string KEY_LEVEL_NUM_2 = "level_num_2"; 		//14;
public readonly static string KEY_LEVEL_ITEM_3 = "level_item_3"; 		//15;
public readonly static string KEY_LEVEL_NUM_3 = "level_num_3"; 		//16;
public readonly static string KEY_CH_STAGE_ITEM_1 = "ch_stage_item_1"; 		//17;
public readonly static string KEY_CH_STAGE_NUM_1 = "ch_stage_num_1"; 		//18;
public readonly static string KEY_CH_STAGE_ITEM_2 = "ch_stage_item_2"; 		//19;
public readonly static string KEY_CH_STAGE_NUM_2 = "ch_stage_num_2"; 		//20;
public readonly static string KEY_CH_STAGE_ITEM_3 = "ch_stage_item_3"; 		//21;
public readonly static string KEY_CH_STAGE_NUM_3 = "ch_stage_num_3"; 		//22;


/// <summary>
/// Column indices into strCol; MAX_RECORD follows the last column, so MAX_RECORD - ID_ID is 23, the
/// count used to size strCol.
/// </summary>
public enum _ID
{
INVLAID_INDEX =-1,
ID_ID =0,
ID_NAME =1,
ID_LEFT_RANK_REGION =2,
ID_RIGHT_RANK_REGION =3,
ID_RANK_SHOW =4,
ID_LUXURY_ITEM_1 =5,
ID_LUXURY_NUM_1 =6,
ID_LUXURY_ITEM_2 =7,
ID_LUXURY_NUM_2 =8,
ID_LUXURY_ITEM_3 =9,
ID_LUXURY_NUM_3 =10,
ID_LEVEL_ITEM_1 =11,
ID_LEVEL_NUM_1 =12,
ID_LEVEL_ITEM_2 =13,
ID_LEVEL_NUM_2 =14,
ID_LEVEL_ITEM_3 =15,
ID_LEVEL_NUM_3 =16,
ID_CH_STAGE_ITEM_1 =17,
ID_CH_STAGE_NUM_1 =18,
ID_CH_STAGE_ITEM_2 =19,
ID_CH_STAGE_NUM_2 =20,
ID_CH_STAGE_ITEM_3 =21,
ID_CH_STAGE_NUM_3 =22,
MAX_RECORD
}
	/// <summary>
	/// One parsed row; the private fields hold typed values, while strCol and strDic keep the
	/// unconverted text of every column.
	/// </summary>
	public class Entry
	{
		/// <summary>
		/// Raw text of each column by _ID index, 23 slots, all set to empty at the start of Load.
		/// </summary>
		public string[] strCol;
		/// <summary>
		/// Raw text of each column keyed by its JSON field name; read through GetValue.
		/// </summary>
		Dictionary<string,string> strDic;
		private int		_Id;
		 public int   Id{get{return _Id;}}
		private string		_Name;
		 public string   Name{get{return _Name;}}
		private int		_LeftRankRegion;
		 public int   LeftRankRegion{get{return _LeftRankRegion;}}		//左右区分
		private int		_RightRankRegion;
		 public int   RightRankRegion{get{return _RightRankRegion;}}
		private int		_RankShow;
		 public int   RankShow{get{return _RankShow;}}		//用于显示的名次
		/// <summary>
		/// Each array has three slots filled by position: index 0 from the column ending in _1,
		/// index 1 from _2, index 2 from _3.
		/// </summary>
		public readonly int _LuxuryItemCount=3; 
		private int[] _LuxuryItem=new int[3] ;
		public readonly int _LuxuryNumCount=3; 
		private int[] _LuxuryNum=new int[3] ;
		public readonly int _LevelItemCount=3; 
		private int[] _LevelItem=new int[3] ;
		public readonly int _LevelNumCount=3; 
		private int[] _LevelNum=new int[3] ;
		public readonly int _ChStageItemCount=3; 
		private int[] _ChStageItem=new int[3] ;
		public readonly int _ChStageNumCount=3; 
		private int[] _ChStageNum=new int[3] ;
	
		/// <summary>
		/// Valid indices are 0 to 2; any other index returns -1 instead of throwing, e.g.
		/// GetLuxuryItemByIndex(3) gives -1. The five getters below keep the same rule for their
		/// arrays.
		/// </summary>
		public int GetLuxuryItemByIndex(int idx)
		{
			if(idx>=0 && idx <=2)
			return _LuxuryItem[idx];
			return -1;
		}
		public int GetLuxuryNumByIndex(int idx)
		{
			if(idx>=0 && idx <=2)
			return _LuxuryNum[idx];
			return -1;
		}
		public int GetLevelItemByIndex(int idx)
		{
			if(idx>=0 && idx <=2)
			return _LevelItem[idx];
			return -1;
		}
		public int GetLevelNumByIndex(int idx)
		{
			if(idx>=0 && idx <=2)
			return _LevelNum[idx];
			return -1;
		}
		public int GetChStageItemByIndex(int idx)
		{
			if(idx>=0 && idx <=2)
			return _ChStageItem[idx];
			return -1;
		}
		public int GetChStageNumByIndex(int idx)
		{
			if(idx>=0 && idx <=2)
			return _ChStageNum[idx];
			return -1;
		}
	
			
		/// <summary>
		/// Creates both string stores anew on every call, so reloading an Entry drops the earlier
		/// text. The column blocks below follow the order of _ID.
		/// </summary>
		public void	Load(JSONObject obj)
		{
			strCol=new string[ZTableRankings._ID.MAX_RECORD-ZTableRankings._ID.ID_ID];
			for(int _iLoopCount=0 ; _iLoopCount< ZTableRankings._ID.MAX_RECORD-ZTableRankings._ID.ID_ID ;_iLoopCount++)
			{
				strCol[_iLoopCount]=string.Empty;
			}
			strDic=new Dictionary<string,string>();
			// Each column block resets keyID, reads the text into it for strDic, reads the same
			// text into the column's strCol slot, then reads the typed value.
			string keyID=string.Empty;
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_ID,string.Empty);
			// Dictionary.Add throws on a repeated key; each block adds a different key once into
			// the fresh strDic, so no block can throw here.
			strDic.Add(KEY_ID,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID],KEY_ID,string.Empty);
			// This int is the key LoadTable uses in _entryByID.
			obj.GetField(ref _Id,KEY_ID,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_NAME,string.Empty);
			strDic.Add(KEY_NAME,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_NAME],KEY_NAME,string.Empty);
			// Name is the only typed value read as a string; every other typed column is read as
			// an int.
			obj.GetFieldUnescape(ref _Name,KEY_NAME,string.Empty);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LEFT_RANK_REGION,string.Empty);
			strDic.Add(KEY_LEFT_RANK_REGION,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LEFT_RANK_REGION],KEY_LEFT_RANK_REGION,string.Empty);
			obj.GetField(ref _LeftRankRegion,KEY_LEFT_RANK_REGION,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_RIGHT_RANK_REGION,string.Empty);
			strDic.Add(KEY_RIGHT_RANK_REGION,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_RIGHT_RANK_REGION],KEY_RIGHT_RANK_REGION,string.Empty);
			obj.GetField(ref _RightRankRegion,KEY_RIGHT_RANK_REGION,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_RANK_SHOW,string.Empty);
			strDic.Add(KEY_RANK_SHOW,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_RANK_SHOW],KEY_RANK_SHOW,string.Empty);
			obj.GetField(ref _RankShow,KEY_RANK_SHOW,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LUXURY_ITEM_1,string.Empty);
			strDic.Add(KEY_LUXURY_ITEM_1,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LUXURY_ITEM_1],KEY_LUXURY_ITEM_1,string.Empty);
			obj.GetField(ref _LuxuryItem[0],KEY_LUXURY_ITEM_1,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LUXURY_NUM_1,string.Empty);
			strDic.Add(KEY_LUXURY_NUM_1,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LUXURY_NUM_1],KEY_LUXURY_NUM_1,string.Empty);
			obj.GetField(ref _LuxuryNum[0],KEY_LUXURY_NUM_1,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LUXURY_ITEM_2,string.Empty);
			strDic.Add(KEY_LUXURY_ITEM_2,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LUXURY_ITEM_2],KEY_LUXURY_ITEM_2,string.Empty);
			obj.GetField(ref _LuxuryItem[1],KEY_LUXURY_ITEM_2,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LUXURY_NUM_2,string.Empty);
			strDic.Add(KEY_LUXURY_NUM_2,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LUXURY_NUM_2],KEY_LUXURY_NUM_2,string.Empty);
			obj.GetField(ref _LuxuryNum[1],KEY_LUXURY_NUM_2,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LUXURY_ITEM_3,string.Empty);
			strDic.Add(KEY_LUXURY_ITEM_3,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LUXURY_ITEM_3],KEY_LUXURY_ITEM_3,string.Empty);
			obj.GetField(ref _LuxuryItem[2],KEY_LUXURY_ITEM_3,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LUXURY_NUM_3,string.Empty);
			strDic.Add(KEY_LUXURY_NUM_3,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LUXURY_NUM_3],KEY_LUXURY_NUM_3,string.Empty);
			obj.GetField(ref _LuxuryNum[2],KEY_LUXURY_NUM_3,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LEVEL_ITEM_1,string.Empty);
			strDic.Add(KEY_LEVEL_ITEM_1,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LEVEL_ITEM_1],KEY_LEVEL_ITEM_1,string.Empty);
			obj.GetField(ref _LevelItem[0],KEY_LEVEL_ITEM_1,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LEVEL_NUM_1,string.Empty);
			strDic.Add(KEY_LEVEL_NUM_1,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LEVEL_NUM_1],KEY_LEVEL_NUM_1,string.Empty);
			obj.GetField(ref _LevelNum[0],KEY_LEVEL_NUM_1,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LEVEL_ITEM_2,string.Empty);
			strDic.Add(KEY_LEVEL_ITEM_2,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LEVEL_ITEM_2],KEY_LEVEL_ITEM_2,string.Empty);
			obj.GetField(ref _LevelItem[1],KEY_LEVEL_ITEM_2,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LEVEL_NUM_2,string.Empty);
			strDic.Add(KEY_LEVEL_NUM_2,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LEVEL_NUM_2],KEY_LEVEL_NUM_2,string.Empty);
			obj.GetField(ref _LevelNum[1],KEY_LEVEL_NUM_2,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LEVEL_ITEM_3,string.Empty);
			strDic.Add(KEY_LEVEL_ITEM_3,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LEVEL_ITEM_3],KEY_LEVEL_ITEM_3,string.Empty);
			obj.GetField(ref _LevelItem[2],KEY_LEVEL_ITEM_3,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_LEVEL_NUM_3,string.Empty);
			strDic.Add(KEY_LEVEL_NUM_3,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LEVEL_NUM_3],KEY_LEVEL_NUM_3,string.Empty);
			obj.GetField(ref _LevelNum[2],KEY_LEVEL_NUM_3,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_CH_STAGE_ITEM_1,string.Empty);
			strDic.Add(KEY_CH_STAGE_ITEM_1,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CH_STAGE_ITEM_1],KEY_CH_STAGE_ITEM_1,string.Empty);
			obj.GetField(ref _ChStageItem[0],KEY_CH_STAGE_ITEM_1,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_CH_STAGE_NUM_1,string.Empty);
			strDic.Add(KEY_CH_STAGE_NUM_1,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CH_STAGE_NUM_1],KEY_CH_STAGE_NUM_1,string.Empty);
			obj.GetField(ref _ChStageNum[0],KEY_CH_STAGE_NUM_1,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_CH_STAGE_ITEM_2,string.Empty);
			strDic.Add(KEY_CH_STAGE_ITEM_2,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CH_STAGE_ITEM_2],KEY_CH_STAGE_ITEM_2,string.Empty);
			obj.GetField(ref _ChStageItem[1],KEY_CH_STAGE_ITEM_2,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_CH_STAGE_NUM_2,string.Empty);
			strDic.Add(KEY_CH_STAGE_NUM_2,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CH_STAGE_NUM_2],KEY_CH_STAGE_NUM_2,string.Empty);
			obj.GetField(ref _ChStageNum[1],KEY_CH_STAGE_NUM_2,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_CH_STAGE_ITEM_3,string.Empty);
			strDic.Add(KEY_CH_STAGE_ITEM_3,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CH_STAGE_ITEM_3],KEY_CH_STAGE_ITEM_3,string.Empty);
			obj.GetField(ref _ChStageItem[2],KEY_CH_STAGE_ITEM_3,(JSONObject.FieldNotFound)null);
			keyID=string.Empty;
			obj.GetFieldUnescape(ref keyID,KEY_CH_STAGE_NUM_3,string.Empty);
			strDic.Add(KEY_CH_STAGE_NUM_3,keyID);
			obj.GetFieldUnescape(ref strCol[(int)_ID.ID_CH_STAGE_NUM_3],KEY_CH_STAGE_NUM_3,string.Empty);
			obj.GetField(ref _ChStageNum[2],KEY_CH_STAGE_NUM_3,(JSONObject.FieldNotFound)null);
		}
		/// <summary>
		/// Returns a column's raw text by field name, e.g. GetValue(KEY_NAME). For an unknown key
		/// TryGetValue sets value to null, so the result is null rather than empty. Load must have
		/// run first, since strDic is created there.
		/// </summary>
		public string GetValue(string key)
		{
			string value=string.Empty;
			strDic.TryGetValue(key,out value);
			return value;
		}
	}
	
	/// <summary>
	/// Gives "rankings", the data name this table reports.
	/// </summary>
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	private const string TAB_FILE_DATA="rankings";
	/// <summary>
	/// LoadTable fills both together: _entries in array order, _entryByID keyed by Id.
	/// </summary>
	List<Entry> _entries=new List<Entry>();
	Dictionary<int,Entry> _entryByID=new Dictionary<int,Entry>();
	
	public List<Entry> entries
	{
		get
		{
			return _entries;
		}
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public Entry GetEntryByID(int id)
	{
		Entry entry=null;
		if(_entryByID.TryGetValue(id,out entry))
		{
			return entry;
		}
		return null;
	}
	
	/// <summary>
	/// Clearing comes first, so a failed parse leaves the table empty rather than holding old rows.
	/// </summary>
	public void	LoadTable(string content)
	{
	_entries.Clear();
	_entryByID.Clear();
	JSONObject obj=LoadFromStr(content);
	if(obj != null)
	{
		// Parsed content that is not a JSON array, such as a single object, throws instead of
		// loading.
		if(obj.type != JSONObject.Type.ARRAY)
{
throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}",obj.type);
}
		int len=obj.Count;
		for(int i=0;i<len;i++)
		{
		Entry element=new Entry();
		element.Load(obj[i]);
		// The indexer overwrites on a repeated Id, so rows with ids 5, 7, 5 give three entries but
		// two map keys, with id 5 pointing to the third row.
		_entryByID[element.Id] = element;
		_entries.Add(element);
		}
		}
	}
	/// <summary>
	/// Any exception from parsing is logged and turned into null, which LoadTable treats as no
	/// rows.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr)
{
try{
JSONObject obj=JSONObject.Create(jsonStr);
return obj;
}catch(System.Exception e){
Debug.LogError(e.Message);
return null;
}
}
}
