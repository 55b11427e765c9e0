// Stand-in for Easy Save 2's static ES2 class: real tag -> value files under Application.persistentDataPath ("file?tag=name").
using System;
using System.Collections.Generic;
using System.IO;

public static class ES2
{
    public static bool Exists(string path)
    {
        string tag;
        string file = ES2File.Resolve(path, out tag);
        if (!File.Exists(file))
            return false;
        if (tag == null)
            return true;

        try
        {
            return ES2File.Read(file).ContainsKey(tag);
        }
        catch (InvalidDataException)
        {
            return false;
        }
    }

    // Without a tag the whole file goes; with one, only that tag.
    public static void Delete(string path)
    {
        string tag;
        string file = ES2File.Resolve(path, out tag);
        if (!File.Exists(file))
            return;

        if (tag == null)
        {
            File.Delete(file);
            return;
        }

        var entries = ES2File.Read(file);
        if (entries.Remove(tag))
            ES2File.Write(file, entries);
    }

    public static void Save<T>(T value, string path)
    {
        string tag;
        string file = ES2File.Resolve(path, out tag);
        var entries = ReadForMerge(file);
        entries[tag ?? string.Empty] = ES2File.ToEntry(value, typeof(T));
        ES2File.Write(file, entries);
    }

    public static T Load<T>(string path)
    {
        string tag;
        string file = ES2File.Resolve(path, out tag);
        if (!File.Exists(file))
            throw new FileNotFoundException("ES2: the file '" + file + "' does not exist.", file);

        using (ES2Reader reader = new ES2Reader(file))
        {
            return reader.Read<T>(tag ?? string.Empty);
        }
    }

    public static List<T> LoadList<T>(string path)
    {
        return Load<List<T>>(path);
    }

    public static T[] LoadArray<T>(string path)
    {
        return Load<T[]>(path);
    }

    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string path)
    {
        return Load<Dictionary<TKey, TValue>>(path);
    }

    // An unreadable existing file is replaced rather than merged.
    internal static Dictionary<string, ES2Entry> ReadForMerge(string file)
    {
        try
        {
            return ES2File.Read(file);
        }
        catch (InvalidDataException)
        {
            return new Dictionary<string, ES2Entry>();
        }
    }
}
