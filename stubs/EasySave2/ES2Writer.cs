// Stand-in for Easy Save 2's ES2Writer: Write queues tag values; Save merges them into the file's existing tags on disk.
using System;
using System.Collections.Generic;

public class ES2Writer : IDisposable
{
    readonly string file;
    readonly Dictionary<string, ES2Entry> pending = new Dictionary<string, ES2Entry>();

    ES2Writer(string fullPath)
    {
        file = fullPath;
    }

    public static ES2Writer Create(string path)
    {
        string tag;
        return new ES2Writer(ES2File.Resolve(path, out tag));
    }

    public void Write<T>(T value, string tag)
    {
        if (tag == null)
            throw new ArgumentNullException("tag");
        pending[tag] = ES2File.ToEntry(value, typeof(T));
    }

    public void Save()
    {
        var entries = ES2.ReadForMerge(file);
        foreach (var pair in pending)
            entries[pair.Key] = pair.Value;
        ES2File.Write(file, entries);
        pending.Clear();
    }

    public void Dispose()
    {
        pending.Clear();
    }
}
