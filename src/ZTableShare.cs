/*
 * Loads the share table, a JSON array of records, into Entry objects kept both in file order and
 * in a dictionary by id. LoadTable clears both collections, parses the text with LoadFromStr and
 * requires the root to be an array; each element goes through Entry.Load, which reads sixteen
 * columns. A parse failure is logged and leaves the table empty, while a non-array root throws a
 * ZTableException. Each Entry stores every column three ways: a typed field behind a property, a
 * raw string in strCol at the column's _ID position, and a raw string keyed by column name for
 * GetValue.
 */
using System;

[Serializable]
public class ZTableShare : ZTableInterface
{
	private const string TAB_FILE_DATA = "share";

	/// <summary>
	/// Each KEY_ constant is both the JSON field name that Entry.Load reads and a strDic key that
	/// GetValue accepts; their order matches _ID and the strCol indices.
	/// </summary>
	public static readonly string KEY_ID = "id";

	public static readonly string KEY_NAME = "name";

	public static readonly string KEY_TYPE = "type";

	public static readonly string KEY_UNLOCK_LEVEL = "unlock_level";

	public static readonly string KEY_ORDER = "order";

	public static readonly string KEY_PARAM = "param";

	public static readonly string KEY_TITLE = "title";

	public static readonly string KEY_DESC = "desc";

	public static readonly string KEY_IMAGE = "image";

	public static readonly string KEY_LOGO_SIZE_RATIO = "logo_size_ratio";

	public static readonly string KEY_LOGO_X = "logo_x";

	public static readonly string KEY_LOGO_Y = "logo_y";

	public static readonly string KEY_FR_RES = "fr_res";

	public static readonly string KEY_FR_RES_SIZE_RATIO = "fr_res_size_ratio";

	public static readonly string KEY_FR_RES_X = "fr_res_x";

	public static readonly string KEY_FR_RES_Y = "fr_res_y";

	/// <summary>
	/// Holds the same objects as _entryByID, and LoadTable rebuilds both together.
	/// </summary>
	private System.Collections.Generic.List<ZTableShare.Entry> _entries = new System.Collections.Generic.List<ZTableShare.Entry>();

	private System.Collections.Generic.Dictionary<string, ZTableShare.Entry> _entryByID = new System.Collections.Generic.Dictionary<string, ZTableShare.Entry>();

	/// <summary>
	/// Returns the internal list itself, so edits by a caller change the table, and a later
	/// LoadTable clears the list the caller holds.
	/// </summary>
	public System.Collections.Generic.List<ZTableShare.Entry> entries
	{
		get
		{
			return this._entries;
		}
	}

	/// <summary>
	/// Returns null for an unknown id; a null id makes Dictionary.TryGetValue throw
	/// ArgumentNullException.
	/// </summary>
	public ZTableShare.Entry GetEntryByID(string id)
	{
		ZTableShare.Entry result = null;
		if (this._entryByID.TryGetValue(id, out result))
		{
			return result;
		}
		return null;
	}

	public string GetInstanceFile()
	{
		return "share";
	}

	/// <summary>
	/// Clears first, so a reload that fails to parse leaves an empty table rather than the previous
	/// rows.
	/// </summary>
	public void LoadTable(string content)
	{
		this._entries.Clear();
		this._entryByID.Clear();
		// LoadFromStr returns null after any parse exception, and this method then returns without
		// error.
		JSONObject j = this.LoadFromStr(content);
		if (j != null)
		{
			if (j.type != JSONObject.Type.ARRAY)
			{
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", new object[]
				{
					j.type
				});
			}
			for (int i = 0; i < j.Count; i++)
			{
				ZTableShare.Entry entry = new ZTableShare.Entry();
				entry.Load(j[i]);
				// Dictionary.Add throws ArgumentException on a repeated id; since it runs before
				// the list add, loading stops with the earlier rows already in both collections.
				this._entryByID.Add(entry.Id, entry);
				this._entries.Add(entry);
			}
		}
	}

	/// <summary>
	/// Turns any exception from JSONObject.Create into a logged message and a null result, so
	/// callers must check for null.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr)
	{
		JSONObject result;
		try
		{
			JSONObject jSONObject = JSONObject.Create(jsonStr, -2, false, false);
			result = jSONObject;
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError(ex.Message);
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Column positions run from ID_ID at 0 to ID_FR_RES_Y at 15, so MAX_RECORD is 16, the length
	/// of strCol; the -1 member stands for no column.
	/// </summary>
	public enum _ID
	{
		INVLAID_INDEX = -1,
		ID_ID,
		ID_NAME,
		ID_TYPE,
		ID_UNLOCK_LEVEL,
		ID_ORDER,
		ID_PARAM,
		ID_TITLE,
		ID_DESC,
		ID_IMAGE,
		ID_LOGO_SIZE_RATIO,
		ID_LOGO_X,
		ID_LOGO_Y,
		ID_FR_RES,
		ID_FR_RES_SIZE_RATIO,
		ID_FR_RES_X,
		ID_FR_RES_Y,
		MAX_RECORD
	}

	/// <summary>
	/// One row of the table; only Load fills its fields, and the properties expose them read-only.
	/// </summary>
	public class Entry
	{
		private string _Id;

		private string _Name;

		private string _Type;

		private int _UnlockLevel;

		private int _Order;

		private int _Param;

		private string _Title;

		private string _Desc;

		private string _Image;

		private float _LogoSizeRatio;

		private int _LogoX;

		private int _LogoY;

		private string _FrRes;

		private float _FrResSizeRatio;

		private int _FrResX;

		private int _FrResY;

		/// <summary>
		/// Raw unescaped string for each column, indexed by _ID value; each Load replaces it with a
		/// new array.
		/// </summary>
		public string[] strCol;

		/// <summary>
		/// Created in Load, so calling GetValue on an Entry that was never loaded throws
		/// NullReferenceException.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, string> strDic;

		public string Id
		{
			get
			{
				return this._Id;
			}
		}

		public string Name
		{
			get
			{
				return this._Name;
			}
		}

		public string Type
		{
			get
			{
				return this._Type;
			}
		}

		public int UnlockLevel
		{
			get
			{
				return this._UnlockLevel;
			}
		}

		public int Order
		{
			get
			{
				return this._Order;
			}
		}

		public int Param
		{
			get
			{
				return this._Param;
			}
		}

		public string Title
		{
			get
			{
				return this._Title;
			}
		}

		public string Desc
		{
			get
			{
				return this._Desc;
			}
		}

		public string Image
		{
			get
			{
				return this._Image;
			}
		}

		public float LogoSizeRatio
		{
			get
			{
				return this._LogoSizeRatio;
			}
		}

		public int LogoX
		{
			get
			{
				return this._LogoX;
			}
		}

		public int LogoY
		{
			get
			{
				return this._LogoY;
			}
		}

		public string FrRes
		{
			get
			{
				return this._FrRes;
			}
		}

		public float FrResSizeRatio
		{
			get
			{
				return this._FrResSizeRatio;
			}
		}

		public int FrResX
		{
			get
			{
				return this._FrResX;
			}
		}

		public int FrResY
		{
			get
			{
				return this._FrResY;
			}
		}

		/// <summary>
		/// Every column follows one pattern: read the unescaped string into text and add it to
		/// strDic, read it again into its strCol slot, then read the typed field. strDic is created
		/// anew here, so repeated Load calls on one Entry hit no duplicate-key error.
		/// </summary>
		public void Load(JSONObject obj)
		{
			// Every slot starts as an empty string, so a slot that no read assigns still holds a
			// non-null value.
			this.strCol = new string[16];
			for (int i = 0; i < 16; i++)
			{
				this.strCol[i] = string.Empty;
			}
			this.strDic = new System.Collections.Generic.Dictionary<string, string>();
			// text is reset before each column, so if a read leaves it unassigned, strDic gets an
			// empty string and not the previous column's value.
			string text = string.Empty;
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_ID, string.Empty);
			this.strDic.Add(ZTableShare.KEY_ID, text);
			obj.GetFieldUnescape(ref this.strCol[0], ZTableShare.KEY_ID, string.Empty);
			obj.GetFieldUnescape(ref this._Id, ZTableShare.KEY_ID, string.Empty);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_NAME, string.Empty);
			this.strDic.Add(ZTableShare.KEY_NAME, text);
			obj.GetFieldUnescape(ref this.strCol[1], ZTableShare.KEY_NAME, string.Empty);
			obj.GetFieldUnescape(ref this._Name, ZTableShare.KEY_NAME, string.Empty);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_TYPE, string.Empty);
			this.strDic.Add(ZTableShare.KEY_TYPE, text);
			obj.GetFieldUnescape(ref this.strCol[2], ZTableShare.KEY_TYPE, string.Empty);
			obj.GetFieldUnescape(ref this._Type, ZTableShare.KEY_TYPE, string.Empty);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_UNLOCK_LEVEL, string.Empty);
			this.strDic.Add(ZTableShare.KEY_UNLOCK_LEVEL, text);
			obj.GetFieldUnescape(ref this.strCol[3], ZTableShare.KEY_UNLOCK_LEVEL, string.Empty);
			// Numeric column: GetField parses the typed field, while strCol and strDic keep the
			// unparsed text.
			obj.GetField(ref this._UnlockLevel, ZTableShare.KEY_UNLOCK_LEVEL, null);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_ORDER, string.Empty);
			this.strDic.Add(ZTableShare.KEY_ORDER, text);
			obj.GetFieldUnescape(ref this.strCol[4], ZTableShare.KEY_ORDER, string.Empty);
			obj.GetField(ref this._Order, ZTableShare.KEY_ORDER, null);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_PARAM, string.Empty);
			this.strDic.Add(ZTableShare.KEY_PARAM, text);
			obj.GetFieldUnescape(ref this.strCol[5], ZTableShare.KEY_PARAM, string.Empty);
			obj.GetField(ref this._Param, ZTableShare.KEY_PARAM, null);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_TITLE, string.Empty);
			this.strDic.Add(ZTableShare.KEY_TITLE, text);
			obj.GetFieldUnescape(ref this.strCol[6], ZTableShare.KEY_TITLE, string.Empty);
			obj.GetFieldUnescape(ref this._Title, ZTableShare.KEY_TITLE, string.Empty);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_DESC, string.Empty);
			this.strDic.Add(ZTableShare.KEY_DESC, text);
			obj.GetFieldUnescape(ref this.strCol[7], ZTableShare.KEY_DESC, string.Empty);
			obj.GetFieldUnescape(ref this._Desc, ZTableShare.KEY_DESC, string.Empty);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_IMAGE, string.Empty);
			this.strDic.Add(ZTableShare.KEY_IMAGE, text);
			obj.GetFieldUnescape(ref this.strCol[8], ZTableShare.KEY_IMAGE, string.Empty);
			obj.GetFieldUnescape(ref this._Image, ZTableShare.KEY_IMAGE, string.Empty);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_LOGO_SIZE_RATIO, string.Empty);
			this.strDic.Add(ZTableShare.KEY_LOGO_SIZE_RATIO, text);
			obj.GetFieldUnescape(ref this.strCol[9], ZTableShare.KEY_LOGO_SIZE_RATIO, string.Empty);
			// LogoSizeRatio and FrResSizeRatio are the only float columns; the other numeric
			// columns are ints.
			obj.GetField(ref this._LogoSizeRatio, ZTableShare.KEY_LOGO_SIZE_RATIO, null);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_LOGO_X, string.Empty);
			this.strDic.Add(ZTableShare.KEY_LOGO_X, text);
			obj.GetFieldUnescape(ref this.strCol[10], ZTableShare.KEY_LOGO_X, string.Empty);
			obj.GetField(ref this._LogoX, ZTableShare.KEY_LOGO_X, null);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_LOGO_Y, string.Empty);
			this.strDic.Add(ZTableShare.KEY_LOGO_Y, text);
			obj.GetFieldUnescape(ref this.strCol[11], ZTableShare.KEY_LOGO_Y, string.Empty);
			obj.GetField(ref this._LogoY, ZTableShare.KEY_LOGO_Y, null);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_FR_RES, string.Empty);
			this.strDic.Add(ZTableShare.KEY_FR_RES, text);
			obj.GetFieldUnescape(ref this.strCol[12], ZTableShare.KEY_FR_RES, string.Empty);
			obj.GetFieldUnescape(ref this._FrRes, ZTableShare.KEY_FR_RES, string.Empty);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_FR_RES_SIZE_RATIO, string.Empty);
			this.strDic.Add(ZTableShare.KEY_FR_RES_SIZE_RATIO, text);
			obj.GetFieldUnescape(ref this.strCol[13], ZTableShare.KEY_FR_RES_SIZE_RATIO, string.Empty);
			obj.GetField(ref this._FrResSizeRatio, ZTableShare.KEY_FR_RES_SIZE_RATIO, null);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_FR_RES_X, string.Empty);
			this.strDic.Add(ZTableShare.KEY_FR_RES_X, text);
			obj.GetFieldUnescape(ref this.strCol[14], ZTableShare.KEY_FR_RES_X, string.Empty);
			obj.GetField(ref this._FrResX, ZTableShare.KEY_FR_RES_X, null);
			text = string.Empty;
			obj.GetFieldUnescape(ref text, ZTableShare.KEY_FR_RES_Y, string.Empty);
			this.strDic.Add(ZTableShare.KEY_FR_RES_Y, text);
			obj.GetFieldUnescape(ref this.strCol[15], ZTableShare.KEY_FR_RES_Y, string.Empty);
			obj.GetField(ref this._FrResY, ZTableShare.KEY_FR_RES_Y, null);
		}

		/// <summary>
		/// For an unknown key, TryGetValue sets result to null, which replaces the string.Empty
		/// start value, so null is returned.
		/// </summary>
		public string GetValue(string key)
		{
			string result = string.Empty;
			this.strDic.TryGetValue(key, out result);
			return result;
		}
	}
}
