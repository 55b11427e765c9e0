// Stand-in for Unity's UnityEngine.JsonUtility: JSON over public and [SerializeField] fields by the engine serializer's rules (lists, arrays, nested [Serializable] data).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly object s_skip = new object();

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            Type type = obj.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsArray || IsList(type))
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            StringBuilder sb = new StringBuilder();
            WriteObject(sb, obj, type, prettyPrint, 0, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            object obj = Create(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null)
            {
                return;
            }
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON parse error: The document root must be an object.");
                }
                ReadFields(doc.RootElement, objectToOverwrite, objectToOverwrite.GetType(), 0);
            }
        }

        #region Fields

        // Base-class fields first; public or [SerializeField], not static/readonly/[NonSerialized], of a type the serializer handles.
        private static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] fields;
            if (s_fields.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            bool engineValue = IsEngineValue(type);
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(CompilerGeneratedAttribute), false))
                    {
                        continue;
                    }
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false) || engineValue) || !IsSupported(f.FieldType, true))
                    {
                        continue;
                    }
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            s_fields[type] = fields;
            return fields;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static Type ElementOf(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        }

        // Engine value types (Vector3, Color, Rect...) are serialized by their data fields.
        private static bool IsEngineValue(Type t)
        {
            return t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Namespace == "UnityEngine";
        }

        private static bool IsComposite(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsAbstract || t.IsInterface || t.IsArray || t.ContainsGenericParameters)
            {
                return false;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t))
            {
                return false;
            }
            return IsEngineValue(t) || t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        private static bool IsSupported(Type t, bool allowCollection)
        {
            if (t == typeof(IntPtr) || t == typeof(UIntPtr) || t.IsPointer)
            {
                return false;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t))
            {
                return allowCollection && IsSupported(ElementOf(t), false);
            }
            return IsComposite(t);
        }

        private static object Create(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        #endregion

        #region Writing

        private static void WriteObject(StringBuilder sb, object obj, Type type, bool pretty, int indent, int depth)
        {
            FieldInfo[] fields = FieldsOf(type);
            sb.Append('{');
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                NewLine(sb, pretty, indent + 1);
                WriteString(sb, fields[i].Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, fields[i].GetValue(obj), fields[i].FieldType, pretty, indent + 1, depth + 1);
            }
            if (fields.Length > 0)
            {
                NewLine(sb, pretty, indent);
            }
            sb.Append('}');
        }

        private static void WriteValue(StringBuilder sb, object value, Type type, bool pretty, int indent, int depth)
        {
            if (type == typeof(string))
            {
                WriteString(sb, (string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (type == typeof(float) || type == typeof(double))
            {
                WriteNumber(sb, Convert.ToDouble(value, CultureInfo.InvariantCulture), type == typeof(float));
            }
            else if (type == typeof(char))
            {
                sb.Append((int)(char)value);
            }
            else if (type.IsEnum)
            {
                sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }
            else if (type.IsPrimitive)
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                Object o = value as Object;
                sb.Append("{\"instanceID\":").Append(Object.IsNull(o) ? 0 : o.GetInstanceID()).Append('}');
            }
            else if (type.IsArray || IsList(type))
            {
                Type element = ElementOf(type);
                IList list = (IList)value;
                sb.Append('[');
                if (list != null && depth <= MaxDepth)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0)
                        {
                            sb.Append(',');
                        }
                        NewLine(sb, pretty, indent + 1);
                        WriteValue(sb, list[i], element, pretty, indent + 1, depth + 1);
                    }
                    if (list.Count > 0)
                    {
                        NewLine(sb, pretty, indent);
                    }
                }
                sb.Append(']');
            }
            else if (depth > MaxDepth)
            {
                sb.Append("{}");
            }
            else
            {
                // The engine serializer never writes null for nested data: it writes a default instance.
                WriteObject(sb, value ?? Create(type), type, pretty, indent, depth);
            }
        }

        private static void WriteNumber(StringBuilder sb, double d, bool single)
        {
            string s = single ? ((float)d).ToString("R", CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture);
            if (double.IsNaN(d) || double.IsInfinity(d))
            {
                sb.Append(s);
                return;
            }
            sb.Append(s);
            if (s.IndexOf('.') < 0 && s.IndexOf('E') < 0)
            {
                sb.Append(".0");
            }
        }

        private static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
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
                        if (c < 0x20)
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }

        private static void NewLine(StringBuilder sb, bool pretty, int indent)
        {
            if (pretty)
            {
                sb.Append('\n').Append(' ', indent * 4);
            }
        }

        #endregion

        #region Reading

        private static void ReadFields(JsonElement element, object target, Type type, int depth)
        {
            foreach (FieldInfo f in FieldsOf(type))
            {
                JsonElement v;
                if (!element.TryGetProperty(f.Name, out v))
                {
                    continue;
                }
                object value = ReadValue(v, f.FieldType, f.GetValue(target), depth + 1);
                if (!ReferenceEquals(value, s_skip))
                {
                    f.SetValue(target, value);
                }
            }
        }

        private static object ReadValue(JsonElement v, Type type, object current, int depth)
        {
            if (depth > MaxDepth || typeof(Object).IsAssignableFrom(type))
            {
                return s_skip;
            }
            if (type == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : (v.ValueKind == JsonValueKind.Null ? "" : v.GetRawText());
            }
            if (type == typeof(bool))
            {
                if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
                {
                    return v.GetBoolean();
                }
                return v.ValueKind == JsonValueKind.Number ? (object)(v.GetDouble() != 0) : s_skip;
            }
            if (type.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.Number)
                {
                    return Enum.ToObject(type, (long)v.GetDouble());
                }
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : s_skip;
            }
            if (type.IsPrimitive)
            {
                if (v.ValueKind != JsonValueKind.Number && v.ValueKind != JsonValueKind.String)
                {
                    return s_skip;
                }
                string raw = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                double d;
                if (type == typeof(float) || type == typeof(double))
                {
                    d = double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
                    return type == typeof(float) ? (object)(float)d : d;
                }
                if (type == typeof(long) || type == typeof(ulong))
                {
                    long l;
                    if (long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                    {
                        return Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
                    }
                }
                d = double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
                return type == typeof(char) ? (object)(char)(long)d : Convert.ChangeType((long)d, type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray || IsList(type))
            {
                if (v.ValueKind != JsonValueKind.Array)
                {
                    return s_skip;
                }
                Type element = ElementOf(type);
                List<object> items = new List<object>();
                foreach (JsonElement item in v.EnumerateArray())
                {
                    object value = ReadValue(item, element, null, depth + 1);
                    items.Add(ReferenceEquals(value, s_skip) ? (element.IsValueType ? Activator.CreateInstance(element) : null) : value);
                }
                IList result = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray)
                    {
                        result[i] = items[i];
                    }
                    else
                    {
                        result.Add(items[i]);
                    }
                }
                return result;
            }
            if (v.ValueKind != JsonValueKind.Object)
            {
                return s_skip;
            }
            object target = current ?? Create(type);
            ReadFields(v, target, type, depth);
            return target;
        }

        #endregion
    }
}
