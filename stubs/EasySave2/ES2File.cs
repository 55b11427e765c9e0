// Stand-in for Easy Save 2's file layer: one text file per path holding tag -> (type name, value) lines under persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

internal sealed class ES2Entry
{
    public string typeName;
    public string value;

    public ES2Entry(string typeName, string value)
    {
        this.typeName = typeName;
        this.value = value;
    }
}

internal static class ES2File
{
    const string Header = "ES2-STANDIN 1";
    const string NullItem = "\\0";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    //--------------------------------------------------------------------------
    // "file?tag=x&other=y" -> full file path and tag (null when the path names no tag).
    public static string Resolve(string path, out string tag)
    {
        tag = null;
        if (path == null)
            throw new ArgumentNullException("path");

        string file = path;
        int q = path.IndexOf('?');
        if (q >= 0)
        {
            file = path.Substring(0, q);
            // Only the tag parameter is read; other settings Easy Save 2 accepts in this query
            // string, such as encryption, are ignored here.
            foreach (string part in path.Substring(q + 1).Split('&'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().ToLowerInvariant() == "tag")
                    tag = part.Substring(eq + 1);
            }
        }

        if (Path.IsPathRooted(file))
            return file;

        string root = Application.persistentDataPath ?? string.Empty;
        return Path.Combine(root, file);
    }

    //--------------------------------------------------------------------------
    // A missing file reads as empty; a file that is not in this format throws.
    public static Dictionary<string, ES2Entry> Read(string fullPath)
    {
        var entries = new Dictionary<string, ES2Entry>();
        if (!File.Exists(fullPath))
            return entries;

        // Easy Save 2 writes its own binary format, so a file saved by the real library fails this
        // header check here and throws.
        string[] lines = File.ReadAllLines(fullPath, Encoding.UTF8);
        if (lines.Length == 0 || lines[0] != Header)
            throw new InvalidDataException("ES2: '" + fullPath + "' is not a valid save file.");

        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Length == 0)
                continue;
            string[] parts = lines[i].Split('\t');
            if (parts.Length != 3)
                throw new InvalidDataException("ES2: '" + fullPath + "' is corrupt at line " + (i + 1) + ".");
            entries[Unescape(parts[0])] = new ES2Entry(Unescape(parts[1]), Unescape(parts[2]));
        }

        return entries;
    }

    public static void Write(string fullPath, Dictionary<string, ES2Entry> entries)
    {
        if (Directory.Exists(fullPath))
            throw new IOException("ES2: '" + fullPath + "' is a folder, not a save file.");

        var sb = new StringBuilder();
        sb.Append(Header).Append('\n');
        foreach (var pair in entries)
            sb.Append(Escape(pair.Key, false)).Append('\t').Append(Escape(pair.Value.typeName, false)).Append('\t').Append(Escape(pair.Value.value, false)).Append('\n');

        string dir = Path.GetDirectoryName(fullPath);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            Directory.CreateDirectory(dir);

        string tmp = fullPath + ".tmp";
        File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
        File.Move(tmp, fullPath, true);
    }

    //--------------------------------------------------------------------------
    public static ES2Entry ToEntry(object value, Type type)
    {
        string text = Encode(value, type);
        return text == null ? new ES2Entry("null", string.Empty) : new ES2Entry(TypeName(type), text);
    }

    public static T FromEntry<T>(ES2Entry entry, string tag)
    {
        try
        {
            return (T)Decode(entry.typeName == "null" ? null : entry.value, typeof(T));
        }
        catch (Exception e) when (!(e is NotSupportedException))
        {
            throw new InvalidCastException("ES2: tag '" + tag + "' holds a " + entry.typeName + ", which cannot be read as " + typeof(T).Name + ".", e);
        }
    }

    //--------------------------------------------------------------------------
    static string TypeName(Type t)
    {
        if (t.IsArray)
            return TypeName(t.GetElementType()) + "[]";
        if (t.IsGenericType)
        {
            var args = t.GetGenericArguments();
            var names = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
                names[i] = TypeName(args[i]);
            string n = t.Name;
            int tick = n.IndexOf('`');
            return (tick > 0 ? n.Substring(0, tick) : n) + "<" + string.Join(",", names) + ">";
        }
        return t.Name;
    }

    static bool IsNumber(Type t)
    {
        return t == typeof(int) || t == typeof(float) || t == typeof(long) || t == typeof(double) || t == typeof(short) || t == typeof(byte)
            || t == typeof(uint) || t == typeof(ulong) || t == typeof(ushort) || t == typeof(sbyte) || t == typeof(decimal);
    }

    static bool IsDirect(Type t)
    {
        return IsNumber(t) || t == typeof(bool) || t == typeof(string) || t == typeof(char) || t == typeof(byte[]) || t.IsEnum
            || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color)
            || t.IsArray || IsGeneric(t, typeof(List<>)) || IsGeneric(t, typeof(Dictionary<,>));
    }

    static bool IsGeneric(Type t, Type def)
    {
        return t.IsGenericType && t.GetGenericTypeDefinition() == def;
    }

    // Wrapper types (e.g. obscured values) are stored as the plain type they convert to implicitly.
    static MethodInfo FindImplicit(Type owner, Type from, Type to)
    {
        foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
        {
            if (m.Name != "op_Implicit")
                continue;
            var ps = m.GetParameters();
            if (ps.Length != 1)
                continue;
            if (from != null && ps[0].ParameterType == from && (to == null ? IsDirect(m.ReturnType) : m.ReturnType == to))
                return m;
            if (from == null && m.ReturnType == to && IsDirect(ps[0].ParameterType))
                return m;
        }
        return null;
    }

    //--------------------------------------------------------------------------
    static string Encode(object value, Type t)
    {
        if (value == null)
            return null;

        if (t == typeof(object))
            t = value.GetType();
        if (Nullable.GetUnderlyingType(t) != null)
            t = Nullable.GetUnderlyingType(t);

        if (t == typeof(string)) return (string)value;
        if (t == typeof(bool)) return (bool)value ? "true" : "false";
        if (t == typeof(char)) return ((int)(char)value).ToString(Inv);
        if (t == typeof(float)) return ((float)value).ToString("R", Inv);
        if (t == typeof(double)) return ((double)value).ToString("R", Inv);
        if (IsNumber(t)) return Convert.ToString(value, Inv);
        if (t.IsEnum) return Convert.ToString(Convert.ChangeType(value, Enum.GetUnderlyingType(t)), Inv);
        if (t == typeof(byte[])) return Convert.ToBase64String((byte[])value);
        if (t == typeof(Vector2)) { var v = (Vector2)value; return Floats(v.x, v.y); }
        if (t == typeof(Vector3)) { var v = (Vector3)value; return Floats(v.x, v.y, v.z); }
        if (t == typeof(Vector4)) { var v = (Vector4)value; return Floats(v.x, v.y, v.z, v.w); }
        if (t == typeof(Quaternion)) { var v = (Quaternion)value; return Floats(v.x, v.y, v.z, v.w); }
        if (t == typeof(Color)) { var v = (Color)value; return Floats(v.r, v.g, v.b, v.a); }

        if (t.IsArray || IsGeneric(t, typeof(List<>)))
        {
            Type elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            var items = new List<string>();
            foreach (object o in (IEnumerable)value)
                items.Add(Encode(o, elem));
            return JoinItems(items);
        }

        if (IsGeneric(t, typeof(Dictionary<,>)))
        {
            Type[] kv = t.GetGenericArguments();
            var items = new List<string>();
            foreach (DictionaryEntry e in (IDictionary)value)
            {
                items.Add(Encode(e.Key, kv[0]));
                items.Add(Encode(e.Value, kv[1]));
            }
            return JoinItems(items);
        }

        MethodInfo conv = FindImplicit(t, t, null);
        if (conv != null)
            return Encode(conv.Invoke(null, new[] { value }), conv.ReturnType);

        throw new NotSupportedException("ES2: the type " + t.FullName + " cannot be saved.");
    }

    static object Decode(string text, Type t)
    {
        if (text == null)
        {
            if (!t.IsValueType || Nullable.GetUnderlyingType(t) != null)
                return null;
            throw new InvalidDataException("null value");
        }

        if (Nullable.GetUnderlyingType(t) != null)
            t = Nullable.GetUnderlyingType(t);

        if (t == typeof(string)) return text;
        if (t == typeof(bool)) return bool.Parse(text);
        if (t == typeof(char)) return (char)int.Parse(text, Inv);
        if (IsNumber(t)) return ParseNumber(text, t);
        if (t.IsEnum) return Enum.ToObject(t, ParseNumber(text, Enum.GetUnderlyingType(t)));
        if (t == typeof(byte[])) return Convert.FromBase64String(text);
        if (t == typeof(Vector2)) { var f = ParseFloats(text, 2); return new Vector2(f[0], f[1]); }
        if (t == typeof(Vector3)) { var f = ParseFloats(text, 3); return new Vector3(f[0], f[1], f[2]); }
        if (t == typeof(Vector4)) { var f = ParseFloats(text, 4); return new Vector4(f[0], f[1], f[2], f[3]); }
        if (t == typeof(Quaternion)) { var f = ParseFloats(text, 4); return new Quaternion(f[0], f[1], f[2], f[3]); }
        if (t == typeof(Color)) { var f = ParseFloats(text, 4); return new Color(f[0], f[1], f[2], f[3]); }

        if (t.IsArray)
        {
            Type elem = t.GetElementType();
            List<string> items = SplitItems(text);
            Array arr = Array.CreateInstance(elem, items.Count);
            for (int i = 0; i < items.Count; i++)
                arr.SetValue(Decode(items[i], elem), i);
            return arr;
        }

        if (IsGeneric(t, typeof(List<>)))
        {
            Type elem = t.GetGenericArguments()[0];
            var list = (IList)Activator.CreateInstance(t);
            foreach (string item in SplitItems(text))
                list.Add(Decode(item, elem));
            return list;
        }

        if (IsGeneric(t, typeof(Dictionary<,>)))
        {
            Type[] kv = t.GetGenericArguments();
            var dict = (IDictionary)Activator.CreateInstance(t);
            List<string> items = SplitItems(text);
            if (items.Count % 2 != 0)
                throw new InvalidDataException("odd dictionary item count");
            for (int i = 0; i < items.Count; i += 2)
                dict[Decode(items[i], kv[0])] = Decode(items[i + 1], kv[1]);
            return dict;
        }

        MethodInfo conv = FindImplicit(t, null, t);
        if (conv != null)
            return conv.Invoke(null, new[] { Decode(text, conv.GetParameters()[0].ParameterType) });

        throw new NotSupportedException("ES2: the type " + t.FullName + " cannot be loaded.");
    }

    //--------------------------------------------------------------------------
    // A value saved as one number type may be read as another (e.g. an int tag read as float).
    static object ParseNumber(string text, Type t)
    {
        try
        {
            return Convert.ChangeType(text, t, Inv);
        }
        catch (FormatException)
        {
            double d = double.Parse(text, NumberStyles.Float, Inv);
            return Convert.ChangeType(d, t, Inv);
        }
    }

    static string Floats(params float[] values)
    {
        var parts = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
            parts[i] = values[i].ToString("R", Inv);
        return string.Join(" ", parts);
    }

    static float[] ParseFloats(string text, int count)
    {
        string[] parts = text.Split(' ');
        var result = new float[count];
        for (int i = 0; i < count; i++)
            result[i] = i < parts.Length ? float.Parse(parts[i], NumberStyles.Float, Inv) : 0f;
        return result;
    }

    // Collections: "count|item|item..." with each item escaped, so items nest to any depth; a null
    // item is the raw mark \0, which escaping never produces.
    static string JoinItems(List<string> items)
    {
        var sb = new StringBuilder();
        sb.Append(items.Count.ToString(Inv));
        foreach (string item in items)
            sb.Append('|').Append(item == null ? NullItem : Escape(item, true));
        return sb.ToString();
    }

    static List<string> SplitItems(string text)
    {
        string[] parts = text.Split('|');
        int count = int.Parse(parts[0], Inv);
        if (parts.Length != count + 1)
            throw new InvalidDataException("collection item count mismatch");
        var items = new List<string>(count);
        for (int i = 1; i < parts.Length; i++)
            items.Add(parts[i] == NullItem ? null : Unescape(parts[i]));
        return items;
    }

    // Lines escape tabs and line breaks; collection items also escape the item separator '|'.
    static string Escape(string s, bool item)
    {
        var sb = new StringBuilder(s.Length + 8);
        foreach (char c in s)
        {
            switch (c)
            {
                case '\\': sb.Append("\\\\"); break;
                case '\t': sb.Append("\\t"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '|': if (item) sb.Append("\\p"); else sb.Append(c); break;
                default: sb.Append(c); break;
            }
        }
        return sb.ToString();
    }

    static string Unescape(string s)
    {
        if (s.IndexOf('\\') < 0)
            return s;
        var sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (c != '\\' || i + 1 >= s.Length)
            {
                sb.Append(c);
                continue;
            }
            char n = s[++i];
            switch (n)
            {
                case 't': sb.Append('\t'); break;
                case 'n': sb.Append('\n'); break;
                case 'r': sb.Append('\r'); break;
                case 'p': sb.Append('|'); break;
                default: sb.Append(n); break;
            }
        }
        return sb.ToString();
    }
}
