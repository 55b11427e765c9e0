using System;
using System.IO;

/// <summary>
/// The start: does Unity's part headless. Reads the data-folder setting, registers the scene
/// builders, builds the first scene and runs frames while it takes the input commands from
/// standard input (see README.md). End of input quits.
/// </summary>
public static class Program
{
    public const string DataFolderVariable = "GAME_DATA_DIR";

    public static int Main(string[] args)
    {
        string dataDir = Environment.GetEnvironmentVariable(DataFolderVariable);
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--data")
                dataDir = args[i + 1];
        }
        if (string.IsNullOrEmpty(dataDir))
            dataDir = Path.Combine(Directory.GetCurrentDirectory(), "data");

        Session session = new Session(dataDir, Console.Out);
        session.Run(Console.In);
        return 0;
    }
}
