// Stand-in for Easy Save 2's ES2Reader: reads tags from one save file; a missing tag throws, an unreadable file throws on first use.
using System;
using System.Collections.Generic;

public class ES2Reader : IDisposable
{
    readonly string file;
    Dictionary<string, ES2Entry> entries;

    internal ES2Reader(string fullPath)
    {
        file = fullPath;
    }

    public static ES2Reader Create(string path)
    {
        string tag;
        return new ES2Reader(ES2File.Resolve(path, out tag));
    }

    Dictionary<string, ES2Entry> Entries
    {
        get
        {
            if (entries == null)
                entries = ES2File.Read(file);
            return entries;
        }
    }

    public bool TagExists(string tag)
    {
        return Entries.ContainsKey(tag);
    }

    public T Read<T>(string tag)
    {
        ES2Entry entry;
        if (!Entries.TryGetValue(tag, out entry))
            throw new KeyNotFoundException("ES2: the tag '" + tag + "' does not exist in '" + file + "'.");
        return ES2File.FromEntry<T>(entry, tag);
    }

    public void Dispose()
    {
        entries = null;
    }
}
