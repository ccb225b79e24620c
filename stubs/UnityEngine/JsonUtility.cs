// Stand-in for the Unity engine's JsonUtility (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    // Unity's serializer rules: public fields and [SerializeField] non-public fields, neither
    // readonly nor [NonSerialized], base class fields first; properties never. Field types:
    // primitives, strings, enums (written as numbers; numbers or names are read), arrays and
    // List<T> of those, [Serializable] classes and structs (nested), and Unity's value types.
    // A null string, array or class is written as "", [] or a fresh instance. Reading leaves a
    // field whose key is missing, or whose value has the wrong kind, as it was.
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            Type t = obj.GetType();
            if (!IsComposite(t) && !typeof(Object).IsAssignableFrom(t))
                return "{}";
            JsonWriterOptions options = new JsonWriterOptions
            {
                Indented = prettyPrint,
                IndentSize = 4,
                Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, options))
                    WriteObject(w, obj, t, 0);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (string.IsNullOrEmpty(json))
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            object obj = CreateInstance(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
                throw new ArgumentNullException("objectToOverwrite");
            if (string.IsNullOrEmpty(json))
                return;
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                ReadFields(doc.RootElement, objectToOverwrite, objectToOverwrite.GetType());
            }
        }

        // Reads one JSON value as type t under the rules above; existing is the field's current
        // value (a class or struct is filled in place). False leaves the field as it was.
        internal static bool TryReadValue(JsonElement e, Type t, object existing, out object value)
        {
            value = null;
            switch (e.ValueKind)
            {
                case JsonValueKind.Undefined:
                    return false;
                case JsonValueKind.Null:
                    return false;
            }

            if (t == typeof(string))
            {
                if (e.ValueKind == JsonValueKind.String)
                    value = e.GetString();
                else if (e.ValueKind == JsonValueKind.Number || e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
                    value = e.GetRawText();
                else
                    return false;
                return true;
            }
            if (t == typeof(bool))
            {
                if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
                    value = e.GetBoolean();
                else if (e.ValueKind == JsonValueKind.Number)
                    value = e.GetDouble() != 0;
                else
                {
                    bool b;
                    if (e.ValueKind != JsonValueKind.String || !bool.TryParse(e.GetString(), out b))
                        return false;
                    value = b;
                }
                return true;
            }
            if (t.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String)
                {
                    object named;
                    string s = e.GetString().Trim();
                    if (Enum.TryParse(t, s, true, out named))
                    {
                        value = named;
                        return true;
                    }
                    return false;
                }
                object n;
                if (!TryReadNumber(e, Enum.GetUnderlyingType(t), out n))
                    return false;
                value = Enum.ToObject(t, n);
                return true;
            }
            if (t == typeof(char))
            {
                if (e.ValueKind == JsonValueKind.String && e.GetString().Length == 1)
                {
                    value = e.GetString()[0];
                    return true;
                }
                object n;
                if (!TryReadNumber(e, typeof(ushort), out n))
                    return false;
                value = (char)(ushort)n;
                return true;
            }
            if (t.IsPrimitive)
                return TryReadNumber(e, t, out value);
            if (t == typeof(Rect))
            {
                if (e.ValueKind != JsonValueKind.Object)
                    return false;
                Rect r = existing is Rect ? (Rect)existing : new Rect();
                r.x = ReadFloat(e, "x", r.x);
                r.y = ReadFloat(e, "y", r.y);
                r.width = ReadFloat(e, "width", r.width);
                r.height = ReadFloat(e, "height", r.height);
                value = r;
                return true;
            }
            if (t == typeof(AnimationCurve))
                return TryReadCurve(e, existing as AnimationCurve, out value);

            Type elementType = ElementType(t);
            if (elementType != null)
            {
                if (e.ValueKind != JsonValueKind.Array)
                    return false;
                List<object> items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    object v;
                    items.Add(TryReadValue(item, elementType, null, out v) ? v : CreateInstance(elementType));
                }
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(elementType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        a.SetValue(items[i], i);
                    value = a;
                }
                else
                {
                    IList list = (IList)Activator.CreateInstance(t);
                    foreach (object item in items)
                        list.Add(item);
                    value = list;
                }
                return true;
            }
            if (IsComposite(t))
            {
                if (e.ValueKind != JsonValueKind.Object)
                    return false;
                object target = existing != null && t.IsInstanceOfType(existing) ? existing : CreateInstance(t);
                ReadFields(e, target, t);
                value = target;
                return true;
            }
            return false;
        }

        static void ReadFields(JsonElement obj, object target, Type t)
        {
            foreach (FieldInfo f in Fields(t))
            {
                JsonElement e;
                if (!obj.TryGetProperty(f.Name, out e))
                    continue;
                object v;
                if (TryReadValue(e, f.FieldType, f.GetValue(target), out v))
                    f.SetValue(target, v);
            }
        }

        static bool TryReadNumber(JsonElement e, Type t, out object value)
        {
            value = null;
            double d;
            if (e.ValueKind == JsonValueKind.Number)
            {
                if (t == typeof(float) || t == typeof(double))
                {
                    d = e.GetDouble();
                    value = t == typeof(float) ? (object)(float)d : d;
                    return true;
                }
                long l;
                ulong u;
                try
                {
                    if (e.TryGetInt64(out l))
                        value = Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
                    else if (e.TryGetUInt64(out u))
                        value = Convert.ChangeType(u, t, CultureInfo.InvariantCulture);
                    else
                        value = Convert.ChangeType(Math.Truncate(e.GetDouble()), t, CultureInfo.InvariantCulture);
                }
                catch (OverflowException)
                {
                    return false;
                }
                return true;
            }
            if (e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                try
                {
                    value = t == typeof(float) || t == typeof(double) ? Convert.ChangeType(d, t, CultureInfo.InvariantCulture) : Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
                }
                catch (OverflowException)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        static float ReadFloat(JsonElement obj, string name, float current)
        {
            JsonElement e;
            object v;
            if (obj.TryGetProperty(name, out e) && TryReadNumber(e, typeof(float), out v))
                return (float)v;
            return current;
        }

        // Unity's shape {"m_Curve":[{"time","value","inSlope","outSlope"}]}, or {"keys":[...]} with
        // inTangent/outTangent.
        static bool TryReadCurve(JsonElement e, AnimationCurve existing, out object value)
        {
            value = null;
            if (e.ValueKind != JsonValueKind.Object)
                return false;
            JsonElement keysElement;
            if (!e.TryGetProperty("m_Curve", out keysElement) && !e.TryGetProperty("keys", out keysElement))
                return false;
            if (keysElement.ValueKind != JsonValueKind.Array)
                return false;
            List<Keyframe> keys = new List<Keyframe>();
            foreach (JsonElement k in keysElement.EnumerateArray())
            {
                if (k.ValueKind != JsonValueKind.Object)
                    continue;
                float inT = ReadFloat(k, "inSlope", ReadFloat(k, "inTangent", 0f));
                float outT = ReadFloat(k, "outSlope", ReadFloat(k, "outTangent", 0f));
                keys.Add(new Keyframe(ReadFloat(k, "time", 0f), ReadFloat(k, "value", 0f), inT, outT));
            }
            AnimationCurve curve = existing ?? new AnimationCurve();
            curve.keys = keys.ToArray();
            value = curve;
            return true;
        }

        static void WriteObject(Utf8JsonWriter w, object obj, Type t, int depth)
        {
            w.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo f in Fields(t))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
                }
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type t, int depth)
        {
            if (t == typeof(string))
                w.WriteStringValue((string)value ?? "");
            else if (t == typeof(bool))
                w.WriteBooleanValue((bool)value);
            else if (t == typeof(float))
                WriteReal(w, (float)value, ((float)value).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double))
                WriteReal(w, (double)value, ((double)value).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(ulong))
                w.WriteNumberValue((ulong)value);
            else if (t.IsEnum || t.IsPrimitive)
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (t == typeof(Rect))
            {
                Rect r = (Rect)value;
                w.WriteStartObject();
                WriteFloat(w, "x", r.x);
                WriteFloat(w, "y", r.y);
                WriteFloat(w, "width", r.width);
                WriteFloat(w, "height", r.height);
                w.WriteEndObject();
            }
            else if (t == typeof(AnimationCurve))
            {
                w.WriteStartObject();
                // Only the key times, values and slopes are written under "m_Curve". Unity's JSON
                // for a curve also carries each key's tangent and weight modes and weights, plus
                // the curve's pre- and post-wrap modes. This stub neither writes nor reads those,
                // so they are lost on a round trip.
                w.WriteStartArray("m_Curve");
                if (value != null)
                {
                    foreach (Keyframe k in ((AnimationCurve)value).keys)
                    {
                        w.WriteStartObject();
                        WriteFloat(w, "time", k.time);
                        WriteFloat(w, "value", k.value);
                        WriteFloat(w, "inSlope", k.inTangent);
                        WriteFloat(w, "outSlope", k.outTangent);
                        w.WriteEndObject();
                    }
                }
                w.WriteEndArray();
                w.WriteEndObject();
            }
            else if (ElementType(t) != null)
            {
                Type et = ElementType(t);
                w.WriteStartArray();
                if (value != null)
                    foreach (object item in (IEnumerable)value)
                        WriteValue(w, item ?? CreateInstance(et), et, depth);
                w.WriteEndArray();
            }
            else
                WriteObject(w, value ?? CreateInstance(t), t, depth);
        }

        static void WriteFloat(Utf8JsonWriter w, string name, float value)
        {
            w.WritePropertyName(name);
            WriteReal(w, value, value.ToString("R", CultureInfo.InvariantCulture));
        }

        // Whole numbers keep a ".0", as Unity writes them; NaN and infinities go as strings.
        static void WriteReal(Utf8JsonWriter w, double d, string text)
        {
            if (double.IsNaN(d) || double.IsInfinity(d))
            {
                w.WriteStringValue(text);
                return;
            }
            if (text.IndexOfAny(new[] { '.', 'E', 'e' }) < 0)
                text += ".0";
            w.WriteRawValue(text, true);
        }

        static FieldInfo[] Fields(Type t)
        {
            return s_Fields.GetOrAdd(t, type =>
            {
                List<Type> chain = new List<Type>();
                for (Type c = type; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
                {
                    // The engine's own object classes hold no serialized fields of the game's.
                    if (c.Assembly == typeof(JsonUtility).Assembly && typeof(Object).IsAssignableFrom(c))
                        break;
                    chain.Insert(0, c);
                }
                List<FieldInfo> fields = new List<FieldInfo>();
                foreach (Type c in chain)
                {
                    foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                            continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                            continue;
                        if (IsSerializable(f.FieldType))
                            fields.Add(f);
                    }
                }
                return fields.ToArray();
            });
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t == typeof(Rect) || t == typeof(AnimationCurve))
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            Type et = ElementType(t);
            if (et != null)
                return ElementType(et) == null && IsSerializable(et);
            return IsComposite(t);
        }

        // A [Serializable] class or struct of the game's or of the engine's value types.
        static bool IsComposite(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || t.IsAbstract || t.IsInterface || t.ContainsGenericParameters)
                return false;
            // A field holding a UnityEngine.Object is dropped here, because IsSerializable gets
            // false for it. Unity's ToJson writes such a reference as an object holding its
            // instanceID.
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t))
                return false;
            if (t.Assembly == typeof(object).Assembly)
                return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // The element type of T[] or List<T>, else null.
        internal static Type ElementType(Type t)
        {
            if (t.IsArray)
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return t.GetGenericArguments()[0];
            return null;
        }

        // A class without a parameterless constructor is made without running one, as Unity does.
        static object CreateInstance(Type t)
        {
            if (t == typeof(string))
                return "";
            if (t.IsValueType)
                return Activator.CreateInstance(t);
            if (t.IsArray)
                return Array.CreateInstance(t.GetElementType(), 0);
            if (t == typeof(AnimationCurve))
                return new AnimationCurve();
            return Serialization.NewInstance(t);
        }
    }
}
