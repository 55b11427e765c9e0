using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh run of the start in its own temporary data folder, fed commands as a player would type them.</summary>
public sealed class TestGame : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public readonly StringWriter Output = new StringWriter();
    public readonly Session Session;

    public TestGame()
    {
        Session = new Session(DataDir, Output);
    }

    public TestGame Do(params string[] commands)
    {
        foreach (string command in commands)
            Session.Execute(command);
        return this;
    }

    public void Dispose()
    {
        UnityEngine.EngineHost.Quit();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
