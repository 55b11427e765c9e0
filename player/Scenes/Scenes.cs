using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene builders: Unity loads editor-made scenes; here each scene is built in code with the
/// game's real classes and the Inspector values the jobs use. Art is a blank placeholder.
/// </summary>
public static partial class Scenes
{
    public const string FirstScene = "Logo";
    public const string MainMenu = "MainMenu";

    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

    static void Register(string name, Action builder)
    {
        builders[name] = builder;
    }

    /// <summary>Called by SceneManager.LoadScene once the old scene's objects are gone.</summary>
    public static void Build(string name)
    {
        RegisterAll();
        Action builder;
        if (builders.TryGetValue(name, out builder))
        {
            try
            {
                builder();
                ActivateRoots();
            }
            finally
            {
                pendingRoots.Clear();
            }
        }
        else
        {
            Debug.LogWarning("No builder for scene " + name);
        }
    }

    static void RegisterAll()
    {
        if (builders.Count > 0)
            return;
        Register(FirstScene, BuildLogo);
        Register(MainMenu, BuildMainMenu);
        foreach (string fishery in FisheryScenes) Register(fishery, () => BuildFishery(fishery));
        RegisterMore();
    }

    // Other scenes (trophy room, editor, equipment preview) register in files of their own.
    static partial void RegisterMore();
}
