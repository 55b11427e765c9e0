// Stand-in for Photon's global Extensions.ToStringFull helpers: readable dumps of arrays and dictionaries for logs.
using System.Collections;
using System.Text;

public static class Extensions
{
    public static string ToStringFull(this IDictionary origin)
    {
        if (origin == null)
        {
            return "null";
        }
        StringBuilder sb = new StringBuilder("{");
        bool first = true;
        foreach (DictionaryEntry entry in origin)
        {
            sb.Append(first ? string.Empty : ", ").Append('(').Append(entry.Key).Append(")=(").Append(entry.Value ?? "null").Append(')');
            first = false;
        }
        return sb.Append('}').ToString();
    }

    public static string ToStringFull(this object[] data)
    {
        if (data == null)
        {
            return "null";
        }
        string[] parts = new string[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            parts[i] = data[i] != null ? data[i].ToString() : "null";
        }
        return string.Join(", ", parts);
    }

    public static string ToStringFull(this int[] data)
    {
        if (data == null)
        {
            return "null";
        }
        string[] parts = new string[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            parts[i] = data[i].ToString();
        }
        return string.Join(", ", parts);
    }
}
