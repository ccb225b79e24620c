/*
 * Holds the story table read from a JSON array. LoadTable parses the text through LoadFromStr and
 * builds one Entry per array element. It indexes each Entry both in file order and by its id
 * column. Each Entry keeps every column three ways: the unescaped text in a key-to-text
 * dictionary, the same text in a 40-slot array ordered like the _ID enum, and a typed field read
 * through a property or an index getter. Reloading clears both collections first, so a caller
 * holding the entries list sees it emptied and refilled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ZTableStory : ZTableInterface
{
	/// <summary>
	/// GetInstanceFile returns this name for the table.
	/// </summary>
	private const string TAB_FILE_DATA = "story";
    
    /// <summary>
    /// Column positions within Entry.strCol. Because the first member is -1, ID_ID is 0,
    /// ID_DIALOG_1 is 10, ID_NEXT_EVENT_PARAM_2 is 39 and MAX_RECORD is 40, which matches the 40
    /// slots Load allocates. Adding a column means keeping this order, the KEY_ list and the strCol
    /// indices in Load in step.
    /// </summary>
    public enum _ID{
		INVLAID_INDEX = -1,
		ID_ID,
		ID_NAME,
		ID_HOUSE_ID,
		ID_ORDER,
		ID_TRIGGER,
		ID_TRIGGER_PARA,
		ID_TRIGGER_2PARA,
		ID_PRE_STORY_ID,
		ID_PRE_STORY_OPTION,
		ID_SKIP_TYPE,
		ID_DIALOG_1,
		ID_DIALOG_2,
		ID_DIALOG_3,
		ID_DIALOG_4,
		ID_DIALOG_5,
		ID_DIALOG_6,
		ID_DIALOG_7,
		ID_DIALOG_8,
		ID_DIALOG_9,
		ID_DIALOG_10,
		ID_DIALOG_11,
		ID_DIALOG_12,
		ID_DIALOG_13,
		ID_DIALOG_14,
		ID_DIALOG_15,
		ID_DIALOG_16,
		ID_DIALOG_17,
		ID_DIALOG_18,
		ID_DIALOG_19,
		ID_DIALOG_20,
		ID_DIALOG_21,
		ID_DIALOG_22,
		ID_DIALOG_23,
		ID_DIALOG_24,
		ID_DIALOG_25,
		ID_DIALOG_26,
		ID_NEXT_EVENT_TYPE_1,
		ID_NEXT_EVENT_PARAM_1,
		ID_NEXT_EVENT_TYPE_2,
		ID_NEXT_EVENT_PARAM_2,
		MAX_RECORD,
	};

	/// <summary>
	/// JSON field names read by Entry.Load. They are also the keys accepted by Entry.GetValue.
	/// </summary>
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_NAME = "name";
	public static readonly string KEY_HOUSE_ID = "house_id";
	public static readonly string KEY_ORDER = "order";
	public static readonly string KEY_TRIGGER = "trigger";
	public static readonly string KEY_TRIGGER_PARA = "trigger_para";
	public static readonly string KEY_TRIGGER_2PARA = "trigger_2para";
	public static readonly string KEY_PRE_STORY_ID = "pre_story_id";
	public static readonly string KEY_PRE_STORY_OPTION = "pre_story_option";
	public static readonly string KEY_SKIP_TYPE = "skip_type";
	public static readonly string KEY_DIALOG_1 = "dialog_1";
	public static readonly string KEY_DIALOG_2 = "dialog_2";
	public static readonly string KEY_DIALOG_3 = "dialog_3";
	public static readonly string KEY_DIALOG_4 = "dialog_4";
	public static readonly string KEY_DIALOG_5 = "dialog_5";
	public static readonly string KEY_DIALOG_6 = "dialog_6";
	public static readonly string KEY_DIALOG_7 = "dialog_7";
	public static readonly string KEY_DIALOG_8 = "dialog_8";
	public static readonly string KEY_DIALOG_9 = "dialog_9";
	public static readonly string KEY_DIALOG_10 = "dialog_10";
	public static readonly string KEY_DIALOG_11 = "dialog_11";
	public static readonly string KEY_DIALOG_12 = "dialog_12";
	public static readonly string KEY_DIALOG_13 = "dialog_13";
	public static readonly string KEY_DIALOG_14 = "dialog_14";
	public static readonly string KEY_DIALOG_15 = "dialog_15";
	public static readonly string KEY_DIALOG_16 = "dialog_16";
	public static readonly string KEY_DIALOG_17 = "dialog_17";
	public static readonly string KEY_DIALOG_18 = "dialog_18";
	public static readonly string KEY_DIALOG_19 = "dialog_19";
	public static readonly string KEY_DIALOG_20 = "dialog_20";
	public static readonly string KEY_DIALOG_21 = "dialog_21";
	public static readonly string KEY_DIALOG_22 = "dialog_22";
	public static readonly string KEY_DIALOG_23 = "dialog_23";
	public static readonly string KEY_DIALOG_24 = "dialog_24";
	public static readonly string KEY_DIALOG_25 = "dialog_25";
	public static readonly string KEY_DIALOG_26 = "dialog_26";
	public static readonly string KEY_NEXT_EVENT_TYPE_1 = "next_event_type_1";
	public static readonly string KEY_NEXT_EVENT_PARAM_1 = "next_event_param_1";
	public static readonly string KEY_NEXT_EVENT_TYPE_2 = "next_event_type_2";
	public static readonly string KEY_NEXT_EVENT_PARAM_2 = "next_event_param_2";
	
    /// <summary>
    /// One table row. All fields stay at their defaults until Load is called with that row's JSON
    /// object.
    /// </summary>
    public class Entry
    {
        private string _Id;
        private string _Name;
        private int _HouseId;
        private int _Order;
        private int _Trigger;
        private string _TriggerPara;
        private string _Trigger2para;
        private string _PreStoryId;
        private int _PreStoryOption;
        private int _SkipType;
        /// <summary>
        /// The count fields only report array sizes. GetDialogByIndex and the next-event getters
        /// test against the literals 26 and 2, so resizing an array means changing those checks
        /// too.
        /// </summary>
        public readonly int _DialogCount= 26;
        private  int[] _Dialog = new int[26] ;
        public readonly int _NextEventTypeCount= 2;
        private  int[] _NextEventType = new int[2] ;
        public readonly int _NextEventParamCount= 2;
        private  string[] _NextEventParam = new string[2];

        /// <summary>
        /// Raw text of every column, indexed by the _ID enum value. It is replaced on each Load.
        /// </summary>
        public string[] strCol;
        /// <summary>
        /// Raw text by KEY_ name. It stays null until Load runs, so GetValue must not be called
        /// before Load.
        /// </summary>
        private Dictionary<string, string> strDic;

        public Entry()
        {}

		public  string Id{
			get{ return _Id;}
		}
		
		public  string Name{
			get{ return _Name;}
		}
		
		public  int HouseId{
			get{ return _HouseId;}
		}
		
		public  int Order{
			get{ return _Order;}
		}
		
		public  int Trigger{
			get{ return _Trigger;}
		}
		
		public  string TriggerPara{
			get{ return _TriggerPara;}
		}
		
		public  string Trigger2para{
			get{ return _Trigger2para;}
		}
		
		public  string PreStoryId{
			get{ return _PreStoryId;}
		}
		
		public  int PreStoryOption{
			get{ return _PreStoryOption;}
		}
		
		public  int SkipType{
			get{ return _SkipType;}
		}
		
		/// <summary>
		/// Zero-based: idx 0 gives the dialog_1 column and idx 25 gives dialog_26. Any idx outside
		/// 0..25, such as 26 or -1, gives -1 instead of throwing.
		/// </summary>
		public int GetDialogByIndex(int idx)
		{
			if(idx < 0 || idx >= 26)
			{
				return -1;
			}
			return _Dialog[idx];
		}
		
		/// <summary>
		/// idx 0 reads next_event_type_1 and idx 1 reads next_event_type_2. Any other idx returns
		/// -1.
		/// </summary>
		public int GetNextEventTypeByIndex(int idx)
		{
			if(idx < 0 || idx >= 2)
			{
				return -1;
			}
			return _NextEventType[idx];
		}
		
		/// <summary>
		/// idx 0 and 1 map to next_event_param_1 and _2. Out of range returns string.Empty rather
		/// than throwing.
		/// </summary>
		public string GetNextEventParamByIndex(int idx)
		{
			if(idx < 0 || idx >= 2)
			{
				return string.Empty;
			}
			return _NextEventParam[idx];
		}

        /// <summary>
        /// Each column is read three times from the same field: as unescaped text into strDic, as
        /// unescaped text into strCol at its _ID position, and into the typed backing field. Text
        /// columns use GetFieldUnescape, while int columns use GetField with a null third argument.
        /// </summary>
        public void Load(JSONObject obj)
        {
            // Every slot starts as string.Empty before any read writes to it.
            strCol = new string[40];
            for (int i =0 ; i < 40; i++)
            {
                strCol[i] = string.Empty;
            }
            // A fresh dictionary is needed because Dictionary.Add throws on a key that is already
            // present. Without it, a second Load on the same Entry would fail at the first Add.
            strDic = new Dictionary<string, string>();
			
			// tmpKeyValue is reset before each read so one column's text is not the starting value
			// passed by ref for the next.
			string tmpKeyValue = string.Empty;
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_ID, string.Empty);
			// Each KEY_ constant is added exactly once per Load, so these Adds never collide
			// within a single call.
			strDic.Add(KEY_ID, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[0], KEY_ID, string.Empty);
			obj.GetFieldUnescape(ref _Id, KEY_ID, string.Empty);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_NAME, string.Empty);
			strDic.Add(KEY_NAME, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[1], KEY_NAME, string.Empty);
			obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_HOUSE_ID, string.Empty);
			strDic.Add(KEY_HOUSE_ID, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[2], KEY_HOUSE_ID, string.Empty);
			// For int columns the typed field gets the numeric value. The unparsed text remains
			// available through strDic and strCol.
			obj.GetField(ref _HouseId, KEY_HOUSE_ID, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_ORDER, string.Empty);
			strDic.Add(KEY_ORDER, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[3], KEY_ORDER, string.Empty);
			obj.GetField(ref _Order, KEY_ORDER, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_TRIGGER, string.Empty);
			strDic.Add(KEY_TRIGGER, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[4], KEY_TRIGGER, string.Empty);
			obj.GetField(ref _Trigger, KEY_TRIGGER, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_TRIGGER_PARA, string.Empty);
			strDic.Add(KEY_TRIGGER_PARA, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[5], KEY_TRIGGER_PARA, string.Empty);
			obj.GetFieldUnescape(ref _TriggerPara, KEY_TRIGGER_PARA, string.Empty);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_TRIGGER_2PARA, string.Empty);
			strDic.Add(KEY_TRIGGER_2PARA, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[6], KEY_TRIGGER_2PARA, string.Empty);
			obj.GetFieldUnescape(ref _Trigger2para, KEY_TRIGGER_2PARA, string.Empty);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_PRE_STORY_ID, string.Empty);
			strDic.Add(KEY_PRE_STORY_ID, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[7], KEY_PRE_STORY_ID, string.Empty);
			obj.GetFieldUnescape(ref _PreStoryId, KEY_PRE_STORY_ID, string.Empty);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_PRE_STORY_OPTION, string.Empty);
			strDic.Add(KEY_PRE_STORY_OPTION, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[8], KEY_PRE_STORY_OPTION, string.Empty);
			obj.GetField(ref _PreStoryOption, KEY_PRE_STORY_OPTION, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_SKIP_TYPE, string.Empty);
			strDic.Add(KEY_SKIP_TYPE, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[9], KEY_SKIP_TYPE, string.Empty);
			obj.GetField(ref _SkipType, KEY_SKIP_TYPE, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_1, string.Empty);
			strDic.Add(KEY_DIALOG_1, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[10], KEY_DIALOG_1, string.Empty);
			// Column dialog_N lands in _Dialog[N-1] and strCol[N+9]. For example, dialog_1 goes to
			// _Dialog[0] and strCol[10], and dialog_26 goes to _Dialog[25] and strCol[35].
			obj.GetField(ref _Dialog[0], KEY_DIALOG_1, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_2, string.Empty);
			strDic.Add(KEY_DIALOG_2, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[11], KEY_DIALOG_2, string.Empty);
			obj.GetField(ref _Dialog[1], KEY_DIALOG_2, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_3, string.Empty);
			strDic.Add(KEY_DIALOG_3, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[12], KEY_DIALOG_3, string.Empty);
			obj.GetField(ref _Dialog[2], KEY_DIALOG_3, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_4, string.Empty);
			strDic.Add(KEY_DIALOG_4, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[13], KEY_DIALOG_4, string.Empty);
			obj.GetField(ref _Dialog[3], KEY_DIALOG_4, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_5, string.Empty);
			strDic.Add(KEY_DIALOG_5, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[14], KEY_DIALOG_5, string.Empty);
			obj.GetField(ref _Dialog[4], KEY_DIALOG_5, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_6, string.Empty);
			strDic.Add(KEY_DIALOG_6, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[15], KEY_DIALOG_6, string.Empty);
			obj.GetField(ref _Dialog[5], KEY_DIALOG_6, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_7, string.Empty);
			strDic.Add(KEY_DIALOG_7, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[16], KEY_DIALOG_7, string.Empty);
			obj.GetField(ref _Dialog[6], KEY_DIALOG_7, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_8, string.Empty);
			strDic.Add(KEY_DIALOG_8, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[17], KEY_DIALOG_8, string.Empty);
			obj.GetField(ref _Dialog[7], KEY_DIALOG_8, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_9, string.Empty);
			strDic.Add(KEY_DIALOG_9, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[18], KEY_DIALOG_9, string.Empty);
			obj.GetField(ref _Dialog[8], KEY_DIALOG_9, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_10, string.Empty);
			strDic.Add(KEY_DIALOG_10, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[19], KEY_DIALOG_10, string.Empty);
			obj.GetField(ref _Dialog[9], KEY_DIALOG_10, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_11, string.Empty);
			strDic.Add(KEY_DIALOG_11, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[20], KEY_DIALOG_11, string.Empty);
			obj.GetField(ref _Dialog[10], KEY_DIALOG_11, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_12, string.Empty);
			strDic.Add(KEY_DIALOG_12, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[21], KEY_DIALOG_12, string.Empty);
			obj.GetField(ref _Dialog[11], KEY_DIALOG_12, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_13, string.Empty);
			strDic.Add(KEY_DIALOG_13, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[22], KEY_DIALOG_13, string.Empty);
			obj.GetField(ref _Dialog[12], KEY_DIALOG_13, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_14, string.Empty);
			strDic.Add(KEY_DIALOG_14, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[23], KEY_DIALOG_14, string.Empty);
			obj.GetField(ref _Dialog[13], KEY_DIALOG_14, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_15, string.Empty);
			strDic.Add(KEY_DIALOG_15, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[24], KEY_DIALOG_15, string.Empty);
			obj.GetField(ref _Dialog[14], KEY_DIALOG_15, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_16, string.Empty);
			strDic.Add(KEY_DIALOG_16, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[25], KEY_DIALOG_16, string.Empty);
			obj.GetField(ref _Dialog[15], KEY_DIALOG_16, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_17, string.Empty);
			strDic.Add(KEY_DIALOG_17, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[26], KEY_DIALOG_17, string.Empty);
			obj.GetField(ref _Dialog[16], KEY_DIALOG_17, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_18, string.Empty);
			strDic.Add(KEY_DIALOG_18, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[27], KEY_DIALOG_18, string.Empty);
			obj.GetField(ref _Dialog[17], KEY_DIALOG_18, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_19, string.Empty);
			strDic.Add(KEY_DIALOG_19, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[28], KEY_DIALOG_19, string.Empty);
			obj.GetField(ref _Dialog[18], KEY_DIALOG_19, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_20, string.Empty);
			strDic.Add(KEY_DIALOG_20, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[29], KEY_DIALOG_20, string.Empty);
			obj.GetField(ref _Dialog[19], KEY_DIALOG_20, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_21, string.Empty);
			strDic.Add(KEY_DIALOG_21, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[30], KEY_DIALOG_21, string.Empty);
			obj.GetField(ref _Dialog[20], KEY_DIALOG_21, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_22, string.Empty);
			strDic.Add(KEY_DIALOG_22, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[31], KEY_DIALOG_22, string.Empty);
			obj.GetField(ref _Dialog[21], KEY_DIALOG_22, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_23, string.Empty);
			strDic.Add(KEY_DIALOG_23, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[32], KEY_DIALOG_23, string.Empty);
			obj.GetField(ref _Dialog[22], KEY_DIALOG_23, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_24, string.Empty);
			strDic.Add(KEY_DIALOG_24, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[33], KEY_DIALOG_24, string.Empty);
			obj.GetField(ref _Dialog[23], KEY_DIALOG_24, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_25, string.Empty);
			strDic.Add(KEY_DIALOG_25, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[34], KEY_DIALOG_25, string.Empty);
			obj.GetField(ref _Dialog[24], KEY_DIALOG_25, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_DIALOG_26, string.Empty);
			strDic.Add(KEY_DIALOG_26, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[35], KEY_DIALOG_26, string.Empty);
			obj.GetField(ref _Dialog[25], KEY_DIALOG_26, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_NEXT_EVENT_TYPE_1, string.Empty);
			strDic.Add(KEY_NEXT_EVENT_TYPE_1, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[36], KEY_NEXT_EVENT_TYPE_1, string.Empty);
			// The next-event columns alternate type and param, so strCol slots 36 to 39 hold
			// type_1, param_1, type_2 and param_2. The typed values go into two separate two-slot
			// arrays.
			obj.GetField(ref _NextEventType[0], KEY_NEXT_EVENT_TYPE_1, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_NEXT_EVENT_PARAM_1, string.Empty);
			strDic.Add(KEY_NEXT_EVENT_PARAM_1, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[37], KEY_NEXT_EVENT_PARAM_1, string.Empty);
			// Unlike the other text columns, the param values are read into the string array
			// through GetField with null, not through GetFieldUnescape.
			obj.GetField(ref _NextEventParam[0], KEY_NEXT_EVENT_PARAM_1, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_NEXT_EVENT_TYPE_2, string.Empty);
			strDic.Add(KEY_NEXT_EVENT_TYPE_2, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[38], KEY_NEXT_EVENT_TYPE_2, string.Empty);
			obj.GetField(ref _NextEventType[1], KEY_NEXT_EVENT_TYPE_2, null);
			
			tmpKeyValue = string.Empty;
			obj.GetFieldUnescape(ref tmpKeyValue, KEY_NEXT_EVENT_PARAM_2, string.Empty);
			strDic.Add(KEY_NEXT_EVENT_PARAM_2, tmpKeyValue);
			obj.GetFieldUnescape(ref strCol[39], KEY_NEXT_EVENT_PARAM_2, string.Empty);
			obj.GetField(ref _NextEventParam[1], KEY_NEXT_EVENT_PARAM_2, null);
        }

        /// <summary>
        /// Returns the raw column text for a KEY_ name. For an unknown key, TryGetValue sets value
        /// to null, so the result is null rather than the string.Empty it was initialised with.
        /// </summary>
        public string GetValue(string key)
        {
            string value = string.Empty;
            strDic.TryGetValue(key, out value);
            return value;
        }
    }

    /// <summary>
    /// _entries keeps array order, and _entryByID indexes the same Entry objects by their id
    /// column.
    /// </summary>
    private List<Entry> _entries = new List<Entry>();
    private Dictionary<string, Entry> _entryByID = new Dictionary<string, Entry>();
	
	public ZTableStory() { }
	
	public string GetInstanceFile()
    {
		return TAB_FILE_DATA;
    }

    /// <summary>
    /// Hands out the live list, not a copy. Caller changes affect the table, and the next LoadTable
    /// clears it in place.
    /// </summary>
    public List<Entry> entries
    {
        get
        {
            return _entries;
        }
    }


	/// <summary>
	/// Returns null for an id with no row. A null id makes Dictionary.TryGetValue throw
	/// ArgumentNullException.
	/// </summary>
	public Entry GetEntryByID(string id)
    {
        Entry entry = null;
        if (_entryByID.TryGetValue(id, out entry))
        {
            return entry;
        }
        return null;
    }
	
	/// <summary>
	/// Both collections are cleared before parsing, so a failed load leaves the table empty or
	/// partly filled rather than holding the previous data.
	/// </summary>
	public void LoadTable(string content)
    {
        _entries.Clear();
        _entryByID.Clear();
		
        // A null from LoadFromStr means the parse error was already logged. In that case the
        // method returns with the table left empty and throws nothing.
        JSONObject obj = LoadFromStr(content);
        if (obj != null)
        {
			// Only a top-level JSON array is accepted. A single object or any other type throws
			// the exception built by ZTableException.ErrorReader, with the type in the message.
			if (obj.type != JSONObject.Type.ARRAY)
			{
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", obj.type);
			}

			for (int i=0; i < obj.Count; i++)
			{
				// Each element is loaded into a new Entry before it is indexed, so Id is set by
				// the time it is used as the dictionary key.
				Entry ZS = new Entry();
	            ZS.Load(obj[i]);
				
				// The dictionary Add comes first, so a repeated id throws ArgumentException before
				// that row reaches the list. For ids "a", "b", "a", the third row throws, and both
				// collections then hold only "a" and "b".
				_entryByID.Add(ZS.Id, ZS);
				_entries.Add(ZS);
			}

        }
    }
	
	/// <summary>
	/// Wraps JSONObject.Create so that any exception it throws is logged through Debug.LogError
	/// with its message and turned into a null return.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr)
	{

		try
		{
			JSONObject obj = JSONObject.Create(jsonStr, -2, false, false);
			return obj;
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError(ex.Message);
			return null;
		}
	}
}
