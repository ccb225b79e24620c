// Stand-in for the JSONObject library (global-namespace JSON class) the game uses, written for this project; not the library's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// A JSON value: null, string, number, bool, object or array.
///
/// Strings follow the library the game was written against: <see cref="str"/> holds the text as it
/// stands between the quotes in JSON, escapes kept (parsing does not undo them, printing writes
/// <c>str</c> as it is). For text without escapes that is the real text, so
/// <c>GetField(ref s, name)</c>, <c>.str</c> and <c>GetFieldUnescape</c> give the same. Text that may
/// hold quotes, backslashes, newlines or \uXXXX goes in with <see cref="SetFieldEscape"/> and comes
/// out with <see cref="GetFieldUnescape(ref string, string, string)"/>, which give the real text
/// (the tables read every text column that way). A string stored with <c>SetField</c>/<c>Add</c>
/// is taken as already escaped.
///
/// Numbers keep a long (<see cref="i"/>) for integers and a double otherwise; a typed
/// <c>GetField(ref int/uint/long/float ...)</c> reads only a JSON number, <c>ref bool</c> only a
/// JSON bool, <c>ref string</c> only a JSON string (a table's numeric column must be a number).
/// Text that is not valid JSON parses to type NULL.
/// </summary>
public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public delegate void FieldNotFound(string name);

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public long i;
	public bool b;
	private double _n;
	private bool _useInt;

	public JSONObject() { }

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.OBJECT) { list = new List<JSONObject>(); keys = new List<string>(); }
		else if (t == Type.ARRAY) list = new List<JSONObject>();
	}

	public JSONObject(Dictionary<string, string> dic) : this(Type.OBJECT)
	{
		foreach (KeyValuePair<string, string> kv in dic)
			AddField(kv.Key, kv.Value);
	}

	/// <summary>Parses <paramref name="json"/>; the depth and strictness arguments of the library are accepted and not needed.</summary>
	public JSONObject(string json, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		if (string.IsNullOrEmpty(json)) return;
		JSONObject parsed = null;
		try
		{
			parsed = new Parser(json).ParseDocument();
		}
		catch (FormatException) { }
		if (parsed != null) CopyFrom(parsed);
	}

	public static JSONObject obj { get { return new JSONObject(Type.OBJECT); } }
	public static JSONObject arr { get { return new JSONObject(Type.ARRAY); } }

	public static JSONObject Create(Type t) { return new JSONObject(t); }

	public static JSONObject Create(string val, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		return new JSONObject(val, maxDepth, storeExcessLevels, strict);
	}

	static JSONObject StringObject(string val) { return new JSONObject { type = Type.STRING, str = val }; }
	static JSONObject Number(long val) { return new JSONObject { type = Type.NUMBER, i = val, _n = val, _useInt = true }; }
	static JSONObject Number(double val) { return new JSONObject { type = Type.NUMBER, i = (long)val, _n = val }; }
	static JSONObject Bool(bool val) { return new JSONObject { type = Type.BOOL, b = val }; }

	public bool IsNull { get { return type == Type.NULL; } }
	public bool IsString { get { return type == Type.STRING; } }
	public bool IsNumber { get { return type == Type.NUMBER; } }
	public bool IsObject { get { return type == Type.OBJECT; } }
	public bool IsArray { get { return type == Type.ARRAY; } }

	/// <summary>Number of elements or fields; -1 for a value that has none.</summary>
	public int Count { get { return list == null ? -1 : list.Count; } }

	public JSONObject this[int index] { get { return list != null && index >= 0 && index < list.Count ? list[index] : null; } }
	public JSONObject this[string name] { get { return GetField(name); } }

	// ---- building ----

	public void Add(string val) { Add(StringObject(val)); }
	public void Add(int val) { Add(Number(val)); }

	public void Add(JSONObject o)
	{
		if (o == null) return;
		if (type != Type.ARRAY && type != Type.OBJECT)
		{
			type = Type.ARRAY;
			if (list == null) list = new List<JSONObject>();
		}
		if (type == Type.OBJECT) keys.Add(list.Count.ToString(CultureInfo.InvariantCulture));
		list.Add(o);
	}

	public void AddField(string name, string val) { AddField(name, StringObject(val)); }
	public void AddField(string name, bool val) { AddField(name, Bool(val)); }
	public void AddField(string name, long val) { AddField(name, Number(val)); }

	/// <summary>Appends a field (no check for an existing one); a null value adds nothing.</summary>
	public void AddField(string name, JSONObject o)
	{
		if (o == null) return;
		if (type != Type.OBJECT)
		{
			if (keys == null) keys = new List<string>();
			if (type == Type.ARRAY)
			{
				for (int k = 0; k < list.Count; k++) keys.Add(k.ToString(CultureInfo.InvariantCulture));
			}
			else if (list == null) list = new List<JSONObject>();
			type = Type.OBJECT;
		}
		keys.Add(name);
		list.Add(o);
	}

	public void SetField(string name, string val) { SetField(name, StringObject(val)); }
	public void SetField(string name, bool val) { SetField(name, Bool(val)); }
	public void SetField(string name, long val) { SetField(name, Number(val)); }
	public void SetField(string name, float val) { SetField(name, Number(double.Parse(val.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture))); }

	/// <summary>Replaces the field; a null value leaves it removed.</summary>
	public void SetField(string name, JSONObject o)
	{
		if (HasField(name))
		{
			int index = keys.IndexOf(name);
			keys.RemoveAt(index);
			list.RemoveAt(index);
		}
		AddField(name, o);
	}

	/// <summary>Stores <paramref name="val"/> as a string, escaped for JSON (see GetFieldUnescape).</summary>
	public void SetFieldEscape(string name, string val)
	{
		SetField(name, Escape(val));
	}

	// ---- reading ----

	public bool HasField(string name)
	{
		return IsObject && keys != null && keys.IndexOf(name) >= 0;
	}

	/// <summary>The field's value, or null when this is not an object or has no such field.</summary>
	public JSONObject GetField(string name)
	{
		if (!IsObject || keys == null) return null;
		int index = keys.IndexOf(name);
		return index >= 0 ? list[index] : null;
	}

	JSONObject Typed(string name, Type t)
	{
		JSONObject f = GetField(name);
		return f != null && f.type == t ? f : null;
	}

	bool Miss(string name, FieldNotFound fail)
	{
		if (fail != null) fail(name);
		return false;
	}

	public bool GetField(ref string field, string name, FieldNotFound fail = null)
	{
		JSONObject f = Typed(name, Type.STRING);
		if (f == null) return Miss(name, fail);
		field = f.str;
		return true;
	}

	public bool GetField(ref int field, string name, FieldNotFound fail = null)
	{
		JSONObject f = Typed(name, Type.NUMBER);
		if (f == null) return Miss(name, fail);
		field = f._useInt ? (int)f.i : (int)f._n;
		return true;
	}

	public bool GetField(ref long field, string name, FieldNotFound fail = null)
	{
		JSONObject f = Typed(name, Type.NUMBER);
		if (f == null) return Miss(name, fail);
		field = f._useInt ? f.i : (long)f._n;
		return true;
	}

	public bool GetField(ref uint field, string name, FieldNotFound fail = null)
	{
		JSONObject f = Typed(name, Type.NUMBER);
		if (f == null) return Miss(name, fail);
		field = f._useInt ? (uint)f.i : (uint)f._n;
		return true;
	}

	public bool GetField(ref float field, string name, FieldNotFound fail = null)
	{
		JSONObject f = Typed(name, Type.NUMBER);
		if (f == null) return Miss(name, fail);
		field = (float)f._n;
		return true;
	}

	public bool GetField(ref bool field, string name, FieldNotFound fail = null)
	{
		JSONObject f = Typed(name, Type.BOOL);
		if (f == null) return Miss(name, fail);
		field = f.b;
		return true;
	}

	public bool GetField(out string field, string name, string fallback)
	{
		field = fallback;
		return GetField(ref field, name);
	}

	public bool GetField(out int field, string name, int fallback)
	{
		field = fallback;
		return GetField(ref field, name);
	}

	/// <summary>
	/// Sets <paramref name="field"/> to the real text of a field: a string with its JSON escapes
	/// undone, a number or bool as its JSON text. A missing or null field gives
	/// <paramref name="fallback"/> when one is passed, else leaves <paramref name="field"/> as it was.
	/// </summary>
	public bool GetFieldUnescape(ref string field, string name, string fallback = null)
	{
		JSONObject f = GetField(name);
		if (f == null || f.type == Type.NULL)
		{
			if (fallback != null) field = fallback;
			return false;
		}
		field = f.type == Type.STRING ? Unescape(f.str) : f.Print(false);
		return true;
	}

	// ---- printing ----

	public override string ToString() { return Print(false); }
	public string ToString(bool pretty) { return Print(pretty); }

	string Print(bool pretty)
	{
		StringBuilder sb = new StringBuilder();
		Write(sb, pretty, 0);
		return sb.ToString();
	}

	void Write(StringBuilder sb, bool pretty, int depth)
	{
		switch (type)
		{
			case Type.STRING: sb.Append('"').Append(str).Append('"'); break;
			case Type.NUMBER:
				if (_useInt) sb.Append(i.ToString(CultureInfo.InvariantCulture));
				else if (double.IsNaN(_n) || double.IsInfinity(_n)) sb.Append('0');
				else sb.Append(_n.ToString("R", CultureInfo.InvariantCulture));
				break;
			case Type.BOOL: sb.Append(b ? "true" : "false"); break;
			case Type.OBJECT:
			case Type.ARRAY:
				bool isObj = type == Type.OBJECT;
				sb.Append(isObj ? '{' : '[');
				for (int k = 0; k < list.Count; k++)
				{
					if (k > 0) sb.Append(',');
					if (pretty) { sb.Append('\n'); sb.Append('\t', depth + 1); }
					if (isObj) sb.Append('"').Append(keys[k]).Append(pretty ? "\": " : "\":");
					if (list[k] == null) sb.Append("null");
					else list[k].Write(sb, pretty, depth + 1);
				}
				if (pretty && list.Count > 0) { sb.Append('\n'); sb.Append('\t', depth); }
				sb.Append(isObj ? '}' : ']');
				break;
			default: sb.Append("null"); break;
		}
	}

	// ---- escapes ----

	static string Escape(string s)
	{
		if (s == null) return null;
		StringBuilder sb = new StringBuilder(s.Length + 8);
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
					else sb.Append(c);
					break;
			}
		}
		return sb.ToString();
	}

	static string Unescape(string s)
	{
		if (s == null || s.IndexOf('\\') < 0) return s;
		StringBuilder sb = new StringBuilder(s.Length);
		for (int k = 0; k < s.Length; k++)
		{
			char c = s[k];
			if (c != '\\' || k + 1 >= s.Length) { sb.Append(c); continue; }
			char e = s[++k];
			switch (e)
			{
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u':
					if (k + 4 < s.Length && int.TryParse(s.Substring(k + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
					{
						sb.Append((char)code);
						k += 4;
					}
					else sb.Append('\\').Append('u');
					break;
				default: sb.Append(e); break; // \" \\ \/
			}
		}
		return sb.ToString();
	}

	// ---- parsing ----

	void CopyFrom(JSONObject o)
	{
		type = o.type; list = o.list; keys = o.keys; str = o.str; i = o.i; b = o.b; _n = o._n; _useInt = o._useInt;
	}

	sealed class Parser
	{
		readonly string _s;
		int _p;

		public Parser(string s) { _s = s; }

		public JSONObject ParseDocument()
		{
			JSONObject v = Value();
			SkipWs();
			if (_p != _s.Length) throw new FormatException();
			return v;
		}

		void SkipWs()
		{
			while (_p < _s.Length && char.IsWhiteSpace(_s[_p])) _p++;
		}

		char Peek()
		{
			SkipWs();
			if (_p >= _s.Length) throw new FormatException();
			return _s[_p];
		}

		void Expect(char c)
		{
			if (Peek() != c) throw new FormatException();
			_p++;
		}

		JSONObject Value()
		{
			char c = Peek();
			if (c == '{')
			{
				_p++;
				JSONObject o = new JSONObject(Type.OBJECT);
				if (Peek() == '}') { _p++; return o; }
				while (true)
				{
					if (Peek() != '"') throw new FormatException();
					string key = RawString();
					Expect(':');
					o.keys.Add(key);
					o.list.Add(Value());
					char d = Peek();
					_p++;
					if (d == '}') return o;
					if (d != ',') throw new FormatException();
				}
			}
			if (c == '[')
			{
				_p++;
				JSONObject a = new JSONObject(Type.ARRAY);
				if (Peek() == ']') { _p++; return a; }
				while (true)
				{
					a.list.Add(Value());
					char d = Peek();
					_p++;
					if (d == ']') return a;
					if (d != ',') throw new FormatException();
				}
			}
			if (c == '"') return StringObject(RawString());
			if (Word("true")) return Bool(true);
			if (Word("false")) return Bool(false);
			if (Word("null")) return new JSONObject();
			return NumberValue();
		}

		bool Word(string w)
		{
			if (string.CompareOrdinal(_s, _p, w, 0, w.Length) != 0) return false;
			_p += w.Length;
			return true;
		}

		// The text between the quotes, escapes kept as written.
		string RawString()
		{
			int start = ++_p;
			while (_p < _s.Length)
			{
				char c = _s[_p];
				if (c == '\\') { _p += 2; continue; }
				if (c == '"') { string raw = _s.Substring(start, _p - start); _p++; return raw; }
				_p++;
			}
			throw new FormatException();
		}

		JSONObject NumberValue()
		{
			int start = _p;
			while (_p < _s.Length && "+-0123456789.eE".IndexOf(_s[_p]) >= 0) _p++;
			string text = _s.Substring(start, _p - start);
			if (text.Length == 0) throw new FormatException();
			if (text.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long l))
				return Number(l);
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
				return Number(d);
			throw new FormatException();
		}
	}
}
