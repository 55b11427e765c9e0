// Stand-in for the runtime level editor's event interface: static events raised by the stand-in's own save and load, and their argument classes.
using System;
using System.Collections.Generic;

namespace LE_LevelEditor.Events
{
    public static class LE_EventInterface
    {
        public static event EventHandler<LE_SaveEvent> OnSave;
        public static event EventHandler<LE_LoadEvent> OnLoad;
        public static event EventHandler<LE_CollectMetaDataEvent> OnCollectMetaDataBeforeSave;
        /// <summary>
        /// Nothing in this stub raises OnObjectPlaced, OnObjectSelectedInScene or OnTerrainCreated;
        /// the real editor raises them when objects are placed or selected, or terrain is created.
        /// </summary>
        public static event EventHandler<LE_ObjectPlacedEvent> OnObjectPlaced;
        public static event EventHandler<LE_ObjectSelectedEvent> OnObjectSelectedInScene;
        public static event EventHandler<LE_TerrainCreatedEvent> OnTerrainCreated;

        public static void UnregisterAll()
        {
            OnSave = null;
            OnLoad = null;
            OnCollectMetaDataBeforeSave = null;
            OnObjectPlaced = null;
            OnObjectSelectedInScene = null;
            OnTerrainCreated = null;
        }

        internal static void RaiseSave(object sender, LE_SaveEvent args)
        {
            if (OnSave != null)
            {
                OnSave(sender, args);
            }
        }

        internal static void RaiseLoad(object sender, LE_LoadEvent args)
        {
            if (OnLoad != null)
            {
                OnLoad(sender, args);
            }
        }

        internal static void RaiseCollectMetaData(object sender, LE_CollectMetaDataEvent args)
        {
            if (OnCollectMetaDataBeforeSave != null)
            {
                OnCollectMetaDataBeforeSave(sender, args);
            }
        }
    }

    public class LE_SaveEvent : EventArgs
    {
        public byte[] SavedLevelData { get; private set; }
        public byte[] SavedLevelMeta { get; private set; }
        public int RemovedDuplicatesCount { get; private set; }

        public LE_SaveEvent(byte[] savedLevelData, byte[] savedLevelMeta, int removedDuplicatesCount)
        {
            SavedLevelData = savedLevelData;
            SavedLevelMeta = savedLevelMeta;
            RemovedDuplicatesCount = removedDuplicatesCount;
        }
    }

    public class LE_LoadEvent : EventArgs
    {
        public Action<byte[]> LoadLevelDataFromBytesCallback { get; private set; }
        public Action<byte[]> LoadLevelMetaFromBytesCallback { get; private set; }

        public LE_LoadEvent(Action<byte[]> loadLevelDataFromBytesCallback, Action<byte[]> loadLevelMetaFromBytesCallback)
        {
            LoadLevelDataFromBytesCallback = loadLevelDataFromBytesCallback;
            LoadLevelMetaFromBytesCallback = loadLevelMetaFromBytesCallback;
        }
    }

    public class LE_CollectMetaDataEvent : EventArgs
    {
        public Dictionary<string, string> LevelMetaData { get; private set; }

        public LE_CollectMetaDataEvent(Dictionary<string, string> levelMetaData)
        {
            LevelMetaData = levelMetaData;
        }
    }

    public class LE_ObjectPlacedEvent : EventArgs
    {
    }

    public class LE_ObjectSelectedEvent : EventArgs
    {
    }

    public class LE_TerrainCreatedEvent : EventArgs
    {
    }
}
