/*
 * Serializes objects to and from JSONObject by reflection. ZUserDataSerializer<T> gathers T's
 * non-public instance fields marked with ZUserDataField, and ToJson and FromJson handle each field
 * by its type. Primitives and strings are stored as text and converted back with
 * Convert.ChangeType; IJsonUserData fields delegate to the object's own ToJson and FromJson;
 * dictionaries and arrays or lists recurse through SaveDic and SaveArray or ReadDict and
 * ReadArray. On the first unsupported field type, an error is logged and the remaining fields are
 * skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Marker attribute with no data; its presence alone selects a field for serialization.
/// </summary>
public class ZUserDataField : Attribute
{
	public ZUserDataField()
	{
	}
}

public static class DataSerializer<T>
{
	/// <summary>
	/// Writes the value's ToString text, so int 5 becomes "5" and bool true becomes "True"; a null
	/// value writes no key.
	/// </summary>
	public static void SaveField(FieldInfo field, T data, JSONObject json)
	{
		object value = field.GetValue(data);
		if (value != null)
		{
			json.SetField(field.Name, value.ToString());
		}
	}

	/// <summary>
	/// A missing key leaves the field untouched; otherwise the stored text is converted to the
	/// field type, for example "5" to int 5.
	/// </summary>
	public static void ReadField(FieldInfo field, T data, JSONObject json)
	{
		if (!json.HasField(field.Name))
		{
			return;
		}
		string str = json.GetField(field.Name).str;
		field.SetValue(data, Convert.ChangeType(str, field.FieldType));
	}

	/// <summary>
	/// The element type comes from the first generic argument for generic collections and from
	/// GetElementType for arrays. Null elements are skipped, and an unsupported element type logs
	/// an error and returns an empty JSON array.
	/// </summary>
	public static JSONObject SaveArray(object data)
	{
		Type type = data.GetType();
		Type elementType = null;
		if (type.IsGenericType)
		{
			elementType = type.GetGenericArguments()[0];
		}
		else
		{
			elementType = type.GetElementType();
		}
		IEnumerable obj = data as IEnumerable;
		JSONObject ret = JSONObject.arr;
		if (elementType.IsPrimitive || elementType == typeof(string))
		{
			foreach (object value in obj)
			{
				if (value != null)
				{
					ret.Add(value.ToString());
				}
			}
		}
		else if (typeof(IJsonUserData).IsAssignableFrom(elementType))
		{
			foreach (object value in obj)
			{
				if (value != null)
				{
					ret.Add(((IJsonUserData)value).ToJson());
				}
			}
		}
		else if (typeof(IDictionary).IsAssignableFrom(elementType))
		{
			foreach (object value in obj)
			{
				if (value != null)
				{
					ret.Add(SaveDic(value));
				}
			}
		}
		else if (IsArrayOrList(elementType))
		{
			foreach (object value in obj)
			{
				if (value != null)
				{
					ret.Add(SaveArray(value));
				}
			}
		}
		else
		{
			Debug.LogError("数组或者List的元素类型暂不支持序列化");
		}
		return ret;
	}

	public static JSONObject SaveDic(object data)
	{
		IEnumerable obj = data as IEnumerable;
		// Expects a generic dictionary type whose first two generic arguments are the key and
		// value types.
		Type[] gtypes = data.GetType().GetGenericArguments();
		Type keyType = gtypes[0];
		Type valueType = gtypes[1];
		PropertyInfo keyProp = null;
		PropertyInfo valueProp = null;
		// The Key and Value properties are read once from the first entry and reused for all
		// entries. An empty dictionary leaves them null, but no loop then runs, so an empty JSON
		// object results.
		foreach (object item in obj)
		{
			keyProp = item.GetType().GetProperty("Key");
			valueProp = item.GetType().GetProperty("Value");
			break;
		}
		JSONObject ret = JSONObject.obj;
		// Keys are written with ToString, so only primitive or string keys are accepted; any other
		// key type logs an error and returns an empty object.
		if (keyType.IsPrimitive || keyType == typeof(string))
		{
			if (valueType.IsPrimitive || valueType == typeof(string))
			{
				foreach (object item in obj)
				{
					object key = keyProp.GetValue(item, null);
					object value = valueProp.GetValue(item, null);
					if (value != null)
					{
						ret.AddField(key.ToString(), value.ToString());
					}
				}
			}
			else if (typeof(IJsonUserData).IsAssignableFrom(valueType))
			{
				foreach (object item in obj)
				{
					object key = keyProp.GetValue(item, null);
					object value = valueProp.GetValue(item, null);
					if (value != null)
					{
						ret.AddField(key.ToString(), ((IJsonUserData)value).ToJson());
					}
				}
			}
			else if (typeof(IDictionary).IsAssignableFrom(valueType))
			{
				foreach (object item in obj)
				{
					object key = keyProp.GetValue(item, null);
					object value = valueProp.GetValue(item, null);
					if (value != null)
					{
						ret.AddField(key.ToString(), SaveDic(value));
					}
				}
			}
			else if (IsArrayOrList(valueType))
			{
				foreach (object item in obj)
				{
					object key = keyProp.GetValue(item, null);
					object value = valueProp.GetValue(item, null);
					if (value != null)
					{
						ret.AddField(key.ToString(), SaveArray(value));
					}
				}
			}
			else if (valueType == typeof(JSONObject))
			{
				foreach (object item in obj)
				{
					object key = keyProp.GetValue(item, null);
					object value = valueProp.GetValue(item, null);
					if (value != null)
					{
						ret.AddField(key.ToString(), (JSONObject)value);
					}
				}
			}
			else
			{
				Debug.LogError("字典的value类型暂不支持序列化" + valueType.ToString());
			}
		}
		else
		{
			Debug.LogError("字典的key类型暂不支持序列化" + keyType);
		}
		return ret;
	}

	/// <summary>
	/// Creates the dictionary type and calls its Add for each JSON key, converting the key text to
	/// the key type, for example "3" to int 3. For an unsupported value type, an error is logged
	/// and the key is still added with a null value.
	/// </summary>
	public static object ReadDict(JSONObject obj, Type type)
	{
		Type[] gType = type.GetGenericArguments();
		Type keyType = gType[0];
		Type valueType = gType[1];
		object ret = Activator.CreateInstance(type);
		MethodInfo method = type.GetMethod("Add");
		if (keyType.IsPrimitive || keyType == typeof(string))
		{
			for (int i = 0; i < obj.Count; i++)
			{
				string rawKey = obj.keys[i];
				object key = Convert.ChangeType(rawKey, keyType);
				object value = null;
				if (valueType.IsPrimitive || valueType == typeof(string))
				{
					string json = null;
					// The field is read as text and then converted, mirroring how SaveDic wrote
					// primitive values.
					obj.GetField(ref json, rawKey);
					value = Convert.ChangeType(json, valueType);
				}
				else if (typeof(IJsonUserData).IsAssignableFrom(valueType))
				{
					JSONObject json = obj.GetField(rawKey);
					IJsonUserData temp = (IJsonUserData)Activator.CreateInstance(valueType);
					temp.FromJson(json);
					value = temp;
				}
				else if (typeof(IDictionary).IsAssignableFrom(valueType))
				{
					JSONObject json = obj.GetField(rawKey);
					value = ReadDict(json, valueType);
				}
				else if (IsArrayOrList(valueType))
				{
					JSONObject json = obj.GetField(rawKey);
					value = ReadArray(json, valueType);
				}
				else if (valueType == typeof(JSONObject))
				{
					JSONObject json = obj.GetField(rawKey);
					value = json;
				}
				else
				{
					Debug.LogError("字典的value类型暂不支持序列化" + valueType.ToString());
				}
				method.Invoke(ret, new object[] { key, value });
			}
		}
		else
		{
			Debug.LogError("字典的key类型暂不支持序列化" + keyType);
		}
		return ret;
	}

	/// <summary>
	/// Arrays are created at the JSON count and filled by index through SetValue(value, index);
	/// lists are created empty and filled through Add. A null value is not stored, so an array slot
	/// keeps its default and a list gets no item.
	/// </summary>
	public static object ReadArray(JSONObject obj, Type type)
	{
		Type valueType = null;
		int count = obj.Count;
		object ret = null;
		MethodInfo method = null;
		if (type.IsArray)
		{
			valueType = type.GetElementType();
			ret = Array.CreateInstance(valueType, count);
			method = type.GetMethod("SetValue", new Type[] { typeof(object), typeof(int) });
		}
		else
		{
			ret = Activator.CreateInstance(type);
			valueType = type.GetGenericArguments()[0];
			method = type.GetMethod("Add");
		}
		for (int i = 0; i < count; i++)
		{
			object value = null;
			if (valueType.IsPrimitive || valueType == typeof(string))
			{
				// Primitive elements are read from the node's string text, matching the ToString
				// text SaveArray writes.
				value = Convert.ChangeType(obj[i].str, valueType);
			}
			else if (typeof(IJsonUserData).IsAssignableFrom(valueType))
			{
				IJsonUserData temp = (IJsonUserData)Activator.CreateInstance(valueType);
				temp.FromJson(obj[i]);
				value = temp;
			}
			else if (typeof(IDictionary).IsAssignableFrom(valueType))
			{
				value = ReadDict(obj[i], valueType);
			}
			else if (IsArrayOrList(valueType))
			{
				value = ReadArray(obj[i], valueType);
			}
			else
			{
				Debug.LogError("数组或者List的元素类型暂不支持序列化" + valueType.ToString());
			}
			if (type.IsArray)
			{
				value = Convert.ChangeType(value, valueType);
				if (value != null)
				method.Invoke(ret, new object[] { value, i });
			}
			else
			{
				if (value != null)
				method.Invoke(ret, new object[] { value });
			}
		}
		return ret;
	}

	/// <summary>
	/// Accepts arrays, and IEnumerable types with exactly one generic argument such as
	/// List&lt;int&gt;. Dictionaries have two generic arguments, so they fail this test; callers
	/// check IDictionary first anyway.
	/// </summary>
	public static bool IsArrayOrList(Type type)
	{
		if (type == null)
		{
			return false;
		}
		return (type.IsArray ||
		(typeof(IEnumerable).IsAssignableFrom(type) && type.GetGenericArguments().Length == 1));
	}
}



/// <summary>
/// Base class for data serializer, provide field serializer for all object implements the interface IJsonUserData
/// </summary>
public static class BaseDataSerializer<T>
{
	/// <summary>
	/// Casts the field value to IJsonUserData and stores its own JSON output under the field name;
	/// a null field writes nothing.
	/// </summary>
	public static void SaveField(FieldInfo field, T data, JSONObject json)
	{
		object value = field.GetValue(data);
		if (value != null)
		{
			IJsonUserData tmp = (IJsonUserData)value;
			json.SetField(field.Name, tmp.ToJson());
		}
	}

	/// <summary>
	/// Fills the object already held by the field instead of creating one, so the field must hold
	/// an instance before FromJson runs.
	/// </summary>
	public static void ReadField(FieldInfo field, T data, JSONObject json)
	{
		if (!json.HasField(field.Name))
		{
			return;
		}
		IJsonUserData v = (IJsonUserData)field.GetValue(data);
		v.FromJson(json.GetField(field.Name));
	}
}



/// <summary>
/// Add interface IJsonUserData to the class to make it can be serialized and deserialized into JSON
/// </summary>
public class ZUserDataSerializer<T> where T : IJsonUserData
{
	private List<FieldInfo> _dataFields;
	/// <summary>
	/// Field discovery runs once per serializer instance; the order of _dataFields is the order
	/// reflection returns.
	/// </summary>
	public ZUserDataSerializer()
	{
		Type type = typeof(T);
		FieldInfo[] fileds = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
		_dataFields = new List<FieldInfo>();
		foreach (FieldInfo item in fileds)
		{
			object[] attr = item.GetCustomAttributes(typeof(ZUserDataField), false);
			if (attr.Length > 0)
			{
				_dataFields.Add(item);
			}
		}
	}

	public JSONObject ToJson(T data, JSONObject json = null)
	{
		// Without a target object a new one is made; otherwise the fields are written into the
		// caller's object.
		if (json == null) json = JSONObject.obj;
		for (int i = 0; i < _dataFields.Count; i++)
		{
			FieldInfo field = _dataFields[i];
			Type type = field.FieldType;
			if (type.IsPrimitive || type == typeof(string))
			{
				// note: this is DataSerializer's SaveField, NOT BaseDataSerializer<T>.SaveField
				DataSerializer<T>.SaveField(field, data, json);
			}
			else if (typeof(IJsonUserData).IsAssignableFrom(type))
			{
				BaseDataSerializer<T>.SaveField(field, data, json);
			}
			else if (typeof(IDictionary).IsAssignableFrom(type))
			{
				object value = field.GetValue(data);
				if (value != null)
				{
					JSONObject dict = DataSerializer<T>.SaveDic(value);
					json.SetField(field.Name, dict);
				}
			}
			else if (DataSerializer<T>.IsArrayOrList(type))
			{
				object value = field.GetValue(data);
				if (value != null)
				{
					JSONObject arr = DataSerializer<T>.SaveArray(value);
					json.SetField(field.Name, arr);
				}
			}
			else
			{
				// unsupported type
				Debug.LogError("can't save field of type: " + field.FieldType.ToString());
				// Fields after an unsupported one are not written.
				break;
			}
		}
		return json;
	}

	public void FromJson(T data, JSONObject json)
	{
		for (int i = 0; i < _dataFields.Count; i++)
		{
			FieldInfo field = _dataFields[i];
			Type type = field.FieldType;
			if (type.IsPrimitive || type == typeof(string))
			{
				DataSerializer<T>.ReadField(field, data, json);
			}
			else if (typeof(IJsonUserData).IsAssignableFrom(field.FieldType))
			{
				BaseDataSerializer<T>.ReadField(field, data, json);
			}
			else if (typeof(IDictionary).IsAssignableFrom(type))
			{
				// When GetField gives null, the dictionary field keeps its current value.
				JSONObject dict = json.GetField(field.Name);
				if (dict != null)
				{
					object obj = DataSerializer<T>.ReadDict(dict, type);
					field.SetValue(data, obj);
				}
			}
			else if (DataSerializer<T>.IsArrayOrList(type))
			{
				// When GetField gives null, the array or list field keeps its current value.
				JSONObject arr = json.GetField(field.Name);
				if (arr != null)
				{
					object obj = DataSerializer<T>.ReadArray(arr, type);
					field.SetValue(data, obj);
				}
			}
			else
			{
				// unsupported type
				Debug.LogError("can't save field of type: " + field.FieldType.ToString());
				// Fields after an unsupported one are not read.
				break;
			}
		}
	}
}
