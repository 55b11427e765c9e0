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
