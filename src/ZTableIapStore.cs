/*
 * Holds the rows of the in-app store table, read from a JSON array whose elements are objects
 * keyed by the KEY_ constants. LoadTable clears the table, parses the text through LoadFromStr and
 * checks that the root is an array. For each element it builds an Entry, and Entry.Load copies
 * every column three ways: into a typed field, into strCol by position, and into a string
 * dictionary by key. Each Entry is then stored both in the ordered list exposed by entries and in
 * a dictionary keyed by Id, which GetEntryByID reads. Entries can only be read after LoadTable has
 * run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//这个表格生成工具产生的文件，实现了基本加载json文件并且读出数据的功能，你可以按照自己的需求修改它

[System.Serializable]
public class ZTableIapStore:ZTableInterface
{
	/// <summary>
	/// Table name returned by GetInstanceFile; the class itself never reads a file, it only parses
	/// the content string handed to LoadTable.
	/// </summary>
	private const string TAB_FILE_DATA = "iap_store";

	//枚举中的下标对应文件中字段的下标
	public enum _ID
	{
		/// <summary>
		/// The members after INVLAID_INDEX count up from 0, so ID_ID is 0 and
		/// ID_PRODUCT_IDENTIFIER_FACEBOOK is 30, the same positions Load uses when it fills strCol.
		/// </summary>
		INVLAID_INDEX = -1,
  ID_ID,
  ID_NAME,
  ID_TYPE,
  ID_ORDER,
  ID_DEFAULT_SHOW,
  ID_IS_SHOW,
  ID_RESTORE,
  ID_TITLE,
  ID_DESCRIPTION,
  ID_ICON_RES,
  ID_MARK_TYPE,
  ID_FIRST_DOUBLE,
  ID_EXTRA_PERCENT,
  ID_BUY_LIMIT_TYPE,
  ID_LIMITD_TIME,
  ID_PURCHASE_DOLLAR,
  ID_GEM_NUM,
  ID_UNLIMITED_ENERGY,
  ID_PRE_DOUBLE_BOMB,
  ID_PRE_LINE_ERASE,
  ID_PRE_COLOR_ERASE,
  ID_IN_ONE_ERASE,
  ID_IN_LINE_ERASE,
  ID_IN_BOMB_SET,
  ID_IN_SHUFFLE,
  ID_FILL_ENERGY,
  ID_REMOVE_ADS_ORDER_1,
  ID_REMOVE_ADS_ORDER_2,
  ID_PRODUCT_IDENTIFIER_IOS,
  ID_PRODUCT_IDENTIFIER_ANDROID,
  ID_PRODUCT_IDENTIFIER_FACEBOOK,
  
	 /// <summary>
	 /// MAX_RECORD equals 31, the column count, which is the size Load gives strCol; adding a
	 /// column means keeping this enum, the KEY_ list, strCol's size and the reads in Load in step.
	 /// </summary>
	 MAX_RECORD
	}

	//每一行的key
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_NAME = "name";
	public static readonly string KEY_TYPE = "type";
	public static readonly string KEY_ORDER = "order";
	public static readonly string KEY_DEFAULT_SHOW = "default_show";
	public static readonly string KEY_IS_SHOW = "is_show";
	public static readonly string KEY_RESTORE = "restore";
	public static readonly string KEY_TITLE = "title";
	public static readonly string KEY_DESCRIPTION = "description";
	public static readonly string KEY_ICON_RES = "icon_res";
	public static readonly string KEY_MARK_TYPE = "mark_type";
	public static readonly string KEY_FIRST_DOUBLE = "first_double";
	public static readonly string KEY_EXTRA_PERCENT = "extra_percent";
	public static readonly string KEY_BUY_LIMIT_TYPE = "buy_limit_type";
	public static readonly string KEY_LIMITD_TIME = "limitd_time";
	public static readonly string KEY_PURCHASE_DOLLAR = "purchase_dollar";
	public static readonly string KEY_GEM_NUM = "gem_num";
	public static readonly string KEY_UNLIMITED_ENERGY = "unlimited_energy";
	public static readonly string KEY_PRE_DOUBLE_BOMB = "pre_double_bomb";
	public static readonly string KEY_PRE_LINE_ERASE = "pre_line_erase";
	public static readonly string KEY_PRE_COLOR_ERASE = "pre_color_erase";
	public static readonly string KEY_IN_ONE_ERASE = "in_one_erase";
	public static readonly string KEY_IN_LINE_ERASE = "in_line_erase";
	public static readonly string KEY_IN_BOMB_SET = "in_bomb_set";
	public static readonly string KEY_IN_SHUFFLE = "in_shuffle";
	public static readonly string KEY_FILL_ENERGY = "fill_energy";
	public static readonly string KEY_REMOVE_ADS_ORDER_1 = "remove_ads_order_1";
	public static readonly string KEY_REMOVE_ADS_ORDER_2 = "remove_ads_order_2";
	public static readonly string KEY_PRODUCT_IDENTIFIER_IOS = "product_identifier_ios";
	public static readonly string KEY_PRODUCT_IDENTIFIER_ANDROID = "product_identifier_android";
	public static readonly string KEY_PRODUCT_IDENTIFIER_FACEBOOK = "product_identifier_facebook";

	//每一行的数据
	public class Entry
	{
		/// <summary>
		/// Every field keeps its default (0, 0f or null) until Load is called, and Load is the only
		/// code shown that sets them.
		/// </summary>
		public Entry()
		{
		}

		/// <summary>
		/// LoadTable uses this value as the dictionary key, so two rows with the same id cannot
		/// both be loaded.
		/// </summary>
		public int Id 
		{
			get{
				return _Id;
			}
		}

		private int _Id;

  public string Name 
  {
   get{
    return _Name;
   }
  }

  private string _Name;

  public string Type 
  {
   get{
    return _Type;
   }
  }

  private string _Type;

  public int Order 
  {
   get{
    return _Order;
   }
  }

  private int _Order;

  public int DefaultShow 
  {
   get{
    return _DefaultShow;
   }
  }

  private int _DefaultShow;

  public int IsShow 
  {
   get{
    return _IsShow;
   }
  }

  private int _IsShow;

  public int Restore 
  {
   get{
    return _Restore;
   }
  }

  private int _Restore;

  public string Title 
  {
   get{
    return _Title;
   }
  }

  private string _Title;

  public string Description 
  {
   get{
    return _Description;
   }
  }

  private string _Description;

  public string IconRes 
  {
   get{
    return _IconRes;
   }
  }

  private string _IconRes;

  public int MarkType 
  {
   get{
    return _MarkType;
   }
  }

  private int _MarkType;

  public int FirstDouble 
  {
   get{
    return _FirstDouble;
   }
  }

  private int _FirstDouble;

  public int ExtraPercent 
  {
   get{
    return _ExtraPercent;
   }
  }

  private int _ExtraPercent;

  public int BuyLimitType 
  {
   get{
    return _BuyLimitType;
   }
  }

  private int _BuyLimitType;

  public int LimitdTime 
  {
   get{
    return _LimitdTime;
   }
  }

  private int _LimitdTime;

  /// <summary>
  /// The only float column; the ref float argument in Load picks the float GetField overload, while
  /// the int columns use the int one.
  /// </summary>
  public float PurchaseDollar 
  {
   get{
    return _PurchaseDollar;
   }
  }

  private float _PurchaseDollar;

  public int GemNum 
  {
   get{
    return _GemNum;
   }
  }

  private int _GemNum;

  public int UnlimitedEnergy 
  {
   get{
    return _UnlimitedEnergy;
   }
  }

  private int _UnlimitedEnergy;

  public int PreDoubleBomb 
  {
   get{
    return _PreDoubleBomb;
   }
  }

  private int _PreDoubleBomb;

  public int PreLineErase 
  {
   get{
    return _PreLineErase;
   }
  }

  private int _PreLineErase;

  public int PreColorErase 
  {
   get{
    return _PreColorErase;
   }
  }

  private int _PreColorErase;

  public int InOneErase 
  {
   get{
    return _InOneErase;
   }
  }

  private int _InOneErase;

  public int InLineErase 
  {
   get{
    return _InLineErase;
   }
  }

  private int _InLineErase;

  public int InBombSet 
  {
   get{
    return _InBombSet;
   }
  }

  private int _InBombSet;

  public int InShuffle 
  {
   get{
    return _InShuffle;
   }
  }

  private int _InShuffle;

  public int FillEnergy 
  {
   get{
    return _FillEnergy;
   }
  }

  private int _FillEnergy;

 /// <summary>
 /// Number of remove-ads order slots; it bounds the index check in GetRemoveAdsOrderByIndex and
 /// matches the length of _RemoveAdsOrder.
 /// </summary>
 public readonly int _RemoveAdsOrderCount = 2;

 /// <summary>
 /// Slot 0 holds remove_ads_order_1 and slot 1 holds remove_ads_order_2; any other index, such as
 /// -1 or 2, returns -1, so a stored value of -1 reads the same as an out-of-range index.
 /// </summary>
 public int GetRemoveAdsOrderByIndex(int idx)
 {    
    if (idx >= 0 && idx <_RemoveAdsOrderCount)
    {
      return _RemoveAdsOrder[idx];
    }
    return -1;
 }

 /// <summary>
 /// Allocated with the entry rather than in Load, so Load can write both slots directly through
 /// ref.
 /// </summary>
 private int[] _RemoveAdsOrder = new int[2];

  public string ProductIdentifierIos 
  {
   get{
    return _ProductIdentifierIos;
   }
  }

  private string _ProductIdentifierIos;

  public string ProductIdentifierAndroid 
  {
   get{
    return _ProductIdentifierAndroid;
   }
  }

  private string _ProductIdentifierAndroid;

  public string ProductIdentifierFacebook 
  {
   get{
    return _ProductIdentifierFacebook;
   }
  }

  private string _ProductIdentifierFacebook;


		/// <summary>
		/// Raw unescaped text of every column, indexed by the _ID values:
		/// strCol[(int)_ID.ID_GEM_NUM], that is strCol[16], holds the gem_num text. Load replaces
		/// it with a fresh array on each call.
		/// </summary>
		public string[] strCol;
		string[] _rawArray;
		/// <summary>
		/// Raw text by KEY_ name, read through GetValue; Load rebuilds it on each call, so loading
		/// the same entry again does not make Add throw on a duplicate key.
		/// </summary>
		private Dictionary<string, string> strDic;
		
		/// <summary>
		/// For each column Load reads the same property three times: unescaped text into strDic,
		/// unescaped text into strCol at the column's position, then the typed value into its
		/// private field. Text columns fill their typed field with GetFieldUnescape and an
		/// empty-string default, and numeric columns use GetField.
		/// </summary>
		public void Load(JSONObject obj)
		{
   // Every slot is set to an empty string before any read; the count of 31 here must equal
   // MAX_RECORD and the number of columns read below.
   strCol = new string[31];
   for (int i = 0; i < 31; ++i)
   {
    strCol[i] = string.Empty;
   }

   strDic = new Dictionary<string, string>(); 
   string _TmpStr = string.Empty;

   // _TmpStr is reset before each column, so the text added to strDic starts from empty and not
   // from the previous column's value.
   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_ID , string.Empty); 
   strDic.Add(KEY_ID, _TmpStr);
    obj.GetFieldUnescape (ref strCol[0], KEY_ID , string.Empty); 
    // Of all the typed fields, only the id is used by LoadTable after Load, as the key of the id
    // dictionary.
    obj.GetField (ref _Id, KEY_ID); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_NAME , string.Empty); 
   strDic.Add(KEY_NAME, _TmpStr);
    obj.GetFieldUnescape (ref strCol[1], KEY_NAME , string.Empty); 
    obj.GetFieldUnescape (ref _Name, KEY_NAME , string.Empty); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_TYPE , string.Empty); 
   strDic.Add(KEY_TYPE, _TmpStr);
    obj.GetFieldUnescape (ref strCol[2], KEY_TYPE , string.Empty); 
    obj.GetFieldUnescape (ref _Type, KEY_TYPE , string.Empty); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_ORDER , string.Empty); 
   strDic.Add(KEY_ORDER, _TmpStr);
    obj.GetFieldUnescape (ref strCol[3], KEY_ORDER , string.Empty); 
    obj.GetField (ref _Order, KEY_ORDER); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_DEFAULT_SHOW , string.Empty); 
   strDic.Add(KEY_DEFAULT_SHOW, _TmpStr);
    obj.GetFieldUnescape (ref strCol[4], KEY_DEFAULT_SHOW , string.Empty); 
    obj.GetField (ref _DefaultShow, KEY_DEFAULT_SHOW); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_IS_SHOW , string.Empty); 
   strDic.Add(KEY_IS_SHOW, _TmpStr);
    obj.GetFieldUnescape (ref strCol[5], KEY_IS_SHOW , string.Empty); 
    obj.GetField (ref _IsShow, KEY_IS_SHOW); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_RESTORE , string.Empty); 
   strDic.Add(KEY_RESTORE, _TmpStr);
    obj.GetFieldUnescape (ref strCol[6], KEY_RESTORE , string.Empty); 
    obj.GetField (ref _Restore, KEY_RESTORE); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_TITLE , string.Empty); 
   strDic.Add(KEY_TITLE, _TmpStr);
    obj.GetFieldUnescape (ref strCol[7], KEY_TITLE , string.Empty); 
    obj.GetFieldUnescape (ref _Title, KEY_TITLE , string.Empty); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_DESCRIPTION , string.Empty); 
   strDic.Add(KEY_DESCRIPTION, _TmpStr);
    obj.GetFieldUnescape (ref strCol[8], KEY_DESCRIPTION , string.Empty); 
    obj.GetFieldUnescape (ref _Description, KEY_DESCRIPTION , string.Empty); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_ICON_RES , string.Empty); 
   strDic.Add(KEY_ICON_RES, _TmpStr);
    obj.GetFieldUnescape (ref strCol[9], KEY_ICON_RES , string.Empty); 
    obj.GetFieldUnescape (ref _IconRes, KEY_ICON_RES , string.Empty); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_MARK_TYPE , string.Empty); 
   strDic.Add(KEY_MARK_TYPE, _TmpStr);
    obj.GetFieldUnescape (ref strCol[10], KEY_MARK_TYPE , string.Empty); 
    obj.GetField (ref _MarkType, KEY_MARK_TYPE); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_FIRST_DOUBLE , string.Empty); 
   strDic.Add(KEY_FIRST_DOUBLE, _TmpStr);
    obj.GetFieldUnescape (ref strCol[11], KEY_FIRST_DOUBLE , string.Empty); 
    obj.GetField (ref _FirstDouble, KEY_FIRST_DOUBLE); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_EXTRA_PERCENT , string.Empty); 
   strDic.Add(KEY_EXTRA_PERCENT, _TmpStr);
    obj.GetFieldUnescape (ref strCol[12], KEY_EXTRA_PERCENT , string.Empty); 
    obj.GetField (ref _ExtraPercent, KEY_EXTRA_PERCENT); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_BUY_LIMIT_TYPE , string.Empty); 
   strDic.Add(KEY_BUY_LIMIT_TYPE, _TmpStr);
    obj.GetFieldUnescape (ref strCol[13], KEY_BUY_LIMIT_TYPE , string.Empty); 
    obj.GetField (ref _BuyLimitType, KEY_BUY_LIMIT_TYPE); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_LIMITD_TIME , string.Empty); 
   strDic.Add(KEY_LIMITD_TIME, _TmpStr);
    obj.GetFieldUnescape (ref strCol[14], KEY_LIMITD_TIME , string.Empty); 
    obj.GetField (ref _LimitdTime, KEY_LIMITD_TIME); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_PURCHASE_DOLLAR , string.Empty); 
   strDic.Add(KEY_PURCHASE_DOLLAR, _TmpStr);
    obj.GetFieldUnescape (ref strCol[15], KEY_PURCHASE_DOLLAR , string.Empty); 
    obj.GetField (ref _PurchaseDollar, KEY_PURCHASE_DOLLAR); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_GEM_NUM , string.Empty); 
   strDic.Add(KEY_GEM_NUM, _TmpStr);
    obj.GetFieldUnescape (ref strCol[16], KEY_GEM_NUM , string.Empty); 
    obj.GetField (ref _GemNum, KEY_GEM_NUM); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_UNLIMITED_ENERGY , string.Empty); 
   strDic.Add(KEY_UNLIMITED_ENERGY, _TmpStr);
    obj.GetFieldUnescape (ref strCol[17], KEY_UNLIMITED_ENERGY , string.Empty); 
    obj.GetField (ref _UnlimitedEnergy, KEY_UNLIMITED_ENERGY); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_PRE_DOUBLE_BOMB , string.Empty); 
   strDic.Add(KEY_PRE_DOUBLE_BOMB, _TmpStr);
    obj.GetFieldUnescape (ref strCol[18], KEY_PRE_DOUBLE_BOMB , string.Empty); 
    obj.GetField (ref _PreDoubleBomb, KEY_PRE_DOUBLE_BOMB); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_PRE_LINE_ERASE , string.Empty); 
   strDic.Add(KEY_PRE_LINE_ERASE, _TmpStr);
    obj.GetFieldUnescape (ref strCol[19], KEY_PRE_LINE_ERASE , string.Empty); 
    obj.GetField (ref _PreLineErase, KEY_PRE_LINE_ERASE); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_PRE_COLOR_ERASE , string.Empty); 
   strDic.Add(KEY_PRE_COLOR_ERASE, _TmpStr);
    obj.GetFieldUnescape (ref strCol[20], KEY_PRE_COLOR_ERASE , string.Empty); 
    obj.GetField (ref _PreColorErase, KEY_PRE_COLOR_ERASE); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_IN_ONE_ERASE , string.Empty); 
   strDic.Add(KEY_IN_ONE_ERASE, _TmpStr);
    obj.GetFieldUnescape (ref strCol[21], KEY_IN_ONE_ERASE , string.Empty); 
    obj.GetField (ref _InOneErase, KEY_IN_ONE_ERASE); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_IN_LINE_ERASE , string.Empty); 
   strDic.Add(KEY_IN_LINE_ERASE, _TmpStr);
    obj.GetFieldUnescape (ref strCol[22], KEY_IN_LINE_ERASE , string.Empty); 
    obj.GetField (ref _InLineErase, KEY_IN_LINE_ERASE); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_IN_BOMB_SET , string.Empty); 
   strDic.Add(KEY_IN_BOMB_SET, _TmpStr);
    obj.GetFieldUnescape (ref strCol[23], KEY_IN_BOMB_SET , string.Empty); 
    obj.GetField (ref _InBombSet, KEY_IN_BOMB_SET); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_IN_SHUFFLE , string.Empty); 
   strDic.Add(KEY_IN_SHUFFLE, _TmpStr);
    obj.GetFieldUnescape (ref strCol[24], KEY_IN_SHUFFLE , string.Empty); 
    obj.GetField (ref _InShuffle, KEY_IN_SHUFFLE); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_FILL_ENERGY , string.Empty); 
   strDic.Add(KEY_FILL_ENERGY, _TmpStr);
    obj.GetFieldUnescape (ref strCol[25], KEY_FILL_ENERGY , string.Empty); 
    obj.GetField (ref _FillEnergy, KEY_FILL_ENERGY); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_REMOVE_ADS_ORDER_1 , string.Empty); 
   strDic.Add(KEY_REMOVE_ADS_ORDER_1, _TmpStr);
    obj.GetFieldUnescape (ref strCol[26], KEY_REMOVE_ADS_ORDER_1 , string.Empty); 
    // The two remove-ads columns share one array instead of separate fields; slot 0 comes from
    // remove_ads_order_1 and slot 1 from remove_ads_order_2, and GetRemoveAdsOrderByIndex reads
    // them back.
    obj.GetField (ref _RemoveAdsOrder[0], KEY_REMOVE_ADS_ORDER_1); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_REMOVE_ADS_ORDER_2 , string.Empty); 
   strDic.Add(KEY_REMOVE_ADS_ORDER_2, _TmpStr);
    obj.GetFieldUnescape (ref strCol[27], KEY_REMOVE_ADS_ORDER_2 , string.Empty); 
    obj.GetField (ref _RemoveAdsOrder[1], KEY_REMOVE_ADS_ORDER_2); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_PRODUCT_IDENTIFIER_IOS , string.Empty); 
   strDic.Add(KEY_PRODUCT_IDENTIFIER_IOS, _TmpStr);
    obj.GetFieldUnescape (ref strCol[28], KEY_PRODUCT_IDENTIFIER_IOS , string.Empty); 
    obj.GetFieldUnescape (ref _ProductIdentifierIos, KEY_PRODUCT_IDENTIFIER_IOS , string.Empty); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_PRODUCT_IDENTIFIER_ANDROID , string.Empty); 
   strDic.Add(KEY_PRODUCT_IDENTIFIER_ANDROID, _TmpStr);
    obj.GetFieldUnescape (ref strCol[29], KEY_PRODUCT_IDENTIFIER_ANDROID , string.Empty); 
    obj.GetFieldUnescape (ref _ProductIdentifierAndroid, KEY_PRODUCT_IDENTIFIER_ANDROID , string.Empty); 

   _TmpStr = string.Empty; 
   obj.GetFieldUnescape (ref _TmpStr, KEY_PRODUCT_IDENTIFIER_FACEBOOK , string.Empty); 
   strDic.Add(KEY_PRODUCT_IDENTIFIER_FACEBOOK, _TmpStr);
    obj.GetFieldUnescape (ref strCol[30], KEY_PRODUCT_IDENTIFIER_FACEBOOK , string.Empty); 
    obj.GetFieldUnescape (ref _ProductIdentifierFacebook, KEY_PRODUCT_IDENTIFIER_FACEBOOK , string.Empty); 

		}

		/// <summary>
		/// Looks up raw column text by key, for example GetValue(KEY_GEM_NUM); a key that is not
		/// one of the KEY_ constants gives null. strDic is only created in Load, so Load must run
		/// first.
		/// </summary>
		public string GetValue(string key)
		{
			string str;
			strDic.TryGetValue(key, out str);
			return str;
		}
		
	}

	//所有的数据，对应json文件的根数组
	List<Entry> _entries = new List<Entry>();
	/// <summary>
	/// Returns the live list in file order, not a copy; changes made through it are not mirrored in
	/// the id dictionary.
	/// </summary>
	public List<Entry> entries
	{
		get
		{
			return _entries;
		}
	}

	//通过id索引的数据
	private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

	/// <summary>
	/// Returns null when no row has this id, which includes every id before LoadTable has run or
	/// after a load that added nothing.
	/// </summary>
	public Entry GetEntryByID(int id)
	{
		Entry val = null;
		if(_entryByID.TryGetValue(id, out val))
		{
			return val;
		}
		return null;
	}

	public ZTableIapStore()
	{

	}

	/// <summary>
	/// Gives callers the table name held in TAB_FILE_DATA.
	/// </summary>
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	public void LoadTable(string content)
	{
		// Both collections are cleared first, so a reload replaces the earlier rows, and a parse
		// failure leaves the table empty instead of keeping stale rows.
		_entries.Clear();
		_entryByID.Clear();
		JSONObject rootObj = LoadFromStr(content);
		if(rootObj == null)
		{
			return;
		}
		
		// A root that parses but is not an array throws; text that cannot be parsed does not throw
		// here, because LoadFromStr has already caught and logged that error.
		if(rootObj.type != JSONObject.Type.ARRAY)
		{
			throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", rootObj.type);
		}
		
		// Rows are added in array order, and entries keeps that order.
		for(int i = 0; i < rootObj.Count; i++)
		{
			Entry val = new Entry();
			val.Load(rootObj[i]);
			// The entry goes into the id dictionary before the list: a duplicate Id makes
			// Dictionary.Add throw, so that row lands in neither collection while the rows before
			// it stay loaded.
			_entryByID.Add(val.Id, val); 
			_entries.Add(val);

		}
	}

	/// <summary>
	/// Parses the text and returns null when JSONObject.Create throws, logging the exception
	/// message; LoadTable treats null as an empty table.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr)
	{
		try
		{
			JSONObject jsonObj = JSONObject.Create(jsonStr, -2, false, false);
			return jsonObj;
		}
		catch(Exception ex)
		{
			// Only the exception message is logged, not the stack trace.
			Debug.LogError(ex.Message);
		}
		
		return null;
	}
}
