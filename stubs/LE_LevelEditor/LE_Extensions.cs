// Stand-in for the runtime level editor's extension interface (load/save delegates), level file helpers and the example load/save set-up.
using System;
using System.IO;
using UnityEngine;
using LE_LevelEditor.Extensions;
using LE_LevelEditor.Extensions.Basic;

namespace LE_LevelEditor.Extensions
{
    public static class LE_ExtensionInterface
    {
        public static class Load
        {
            // (sender, callback receiving { level data, meta data } or null, is a reload)
            public static Action<object, Action<byte[][]>, bool> Delegate;
        }

        public static class Save
        {
            // (sender, level data, meta data, removed duplicates count)
            public static Action<object, byte[], byte[], int> Delegate;
        }
    }
}

namespace LE_LevelEditor.Extensions.Basic
{
    public static class LE_FileSelectionHelpers
    {
        // The level file holds the level data and then the meta data, each length-prefixed. No icon
        // is rendered headless, so nothing is written to p_iconPath.
        public static void SaveLevel(string p_levelPath, string p_iconPath, byte[] p_levelData, byte[] p_levelMeta, int p_removedDuplicatesCount)
        {
            string folder = Path.GetDirectoryName(p_levelPath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            using (BinaryWriter writer = new BinaryWriter(File.Create(p_levelPath)))
            {
                writer.Write(p_levelData.Length);
                writer.Write(p_levelData);
                writer.Write(p_levelMeta.Length);
                writer.Write(p_levelMeta);
            }
        }

        // { level data, meta data } from a file written by SaveLevel, or null when there is none.
        public static byte[][] LoadLevel(string p_levelPath)
        {
            if (!File.Exists(p_levelPath))
            {
                return null;
            }
            using (BinaryReader reader = new BinaryReader(File.OpenRead(p_levelPath)))
            {
                byte[] levelData = reader.ReadBytes(reader.ReadInt32());
                byte[] levelMeta = reader.ReadBytes(reader.ReadInt32());
                return new byte[][] { levelData, levelMeta };
            }
        }
    }
}

namespace LE_LevelEditor.Extensions.TransLib
{
    // The game imports this namespace but uses none of its types.
    public static class LE_TransLib
    {
    }
}

namespace LE_LevelEditor.Core.Placeable
{
    // The game imports this namespace but uses none of its types.
    public static class LE_Placeable
    {
    }
}

namespace LE_LevelEditor.Example
{
    // The example's load/save: one level file, chosen by the file selection popup in the editor's UI
    // (host UI headless: LevelFilePath, by default EDITOR_LEVELS/level.txt under persistentDataPath).
    public static class ExampleGame_LoadSave
    {
        private static string s_levelFilePath;

        public static string LevelFilePath
        {
            get { return s_levelFilePath ?? Path.Combine(Application.persistentDataPath, "EDITOR_LEVELS", "level.txt"); }
            set { s_levelFilePath = value; }
        }

        public static void Init()
        {
            LE_ExtensionInterface.Save.Delegate = (p_sender, p_levelData, p_levelMeta, p_removedDuplicatesCount) =>
            {
                LE_FileSelectionHelpers.SaveLevel(LevelFilePath, Path.ChangeExtension(LevelFilePath, ".png"), p_levelData, p_levelMeta, p_removedDuplicatesCount);
            };
            LE_ExtensionInterface.Load.Delegate = (p_sender, p_onLoaded, p_isReload) =>
            {
                p_onLoaded(LE_FileSelectionHelpers.LoadLevel(LevelFilePath));
            };
        }
    }
}
