// Stand-in for the runtime level editor's main component and its logic parts: readiness, edit mode, selection, terrain holder, level save and load.
using System;
using System.Collections.Generic;
using UnityEngine;
using LE_LevelEditor.Core;
using LE_LevelEditor.Events;
using LE_LevelEditor.Logic;
using LE_LevelEditor.UI;

namespace LE_LevelEditor
{
    public enum LE_EEditMode
    {
        TERRAIN,
        OBJECT
    }

    public class LE_LevelEditorMain : MonoBehaviour
    {
        public static LE_LevelEditorMain Instance { get; private set; }

        public LE_GUI3dObject m_GUI3dObject = new LE_GUI3dObject();
        public LE_LogicTerrain m_logicTerrain = new LE_LogicTerrain();
        public LE_LogicLevel m_logicLevel = new LE_LogicLevel();

        private readonly List<Action> m_whenReady = new List<Action>();

        public bool IsReady { get; private set; }
        public int LastChangeFrame { get; private set; }
        public LE_EEditMode EditMode { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            IsReady = true;
            foreach (Action action in m_whenReady.ToArray())
            {
                action();
            }
            m_whenReady.Clear();
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void ExecuteWhenReady(Action p_action)
        {
            if (IsReady)
            {
                p_action();
            }
            else
            {
                m_whenReady.Add(p_action);
            }
        }

        public void OnEditModeBtn(LE_EEditMode p_editMode)
        {
            // Only the mode is stored; unlike the editor's handler, no UI changes here.
            EditMode = p_editMode;
        }

        // Loading level bytes into the editor replaces the placed objects; the meta data carries
        // nothing the editor itself keeps.
        public LE_LoadEvent GetLoadEvent()
        {
            return new LE_LoadEvent(
                levelData =>
                {
                    foreach (LE_Object obj in FindObjectsOfType<LE_Object>(true))
                    {
                        if (!string.IsNullOrEmpty(obj.m_resourcePath))
                        {
                            DestroyImmediate(obj.gameObject);
                        }
                    }
                    LE_SaveLoad.LoadLevelDataFromByteArray(levelData, 0, null, null, null, null);
                    MarkChanged();
                },
                metaData => LE_SaveLoad.LoadLevelMetaFromByteArray(metaData));
        }

        internal void MarkChanged()
        {
            LastChangeFrame = Time.frameCount;
        }
    }
}

namespace LE_LevelEditor.Logic
{
    public class LE_LogicTerrain
    {
        public LE_GUI3dTerrain m_GUI3dTerrain = new LE_GUI3dTerrain();

        public void DestroyOrResetTerrainWithUIUpdate()
        {
            // Only destroys the terrain object; no UI is updated, despite the editor method's
            // name.
            if (m_GUI3dTerrain.TerrainInstance != null)
            {
                UnityEngine.Object.Destroy(m_GUI3dTerrain.TerrainInstance.gameObject);
                m_GUI3dTerrain.TerrainInstance = null;
                if (LE_LevelEditorMain.Instance != null)
                {
                    LE_LevelEditorMain.Instance.MarkChanged();
                }
            }
        }
    }

    public class LE_LogicLevel
    {
        // Collects the meta data (OnCollectMetaDataBeforeSave), serialises the level and raises OnSave with both byte arrays.
        public void SaveLevel(bool p_removeDuplicates)
        {
            Dictionary<string, string> metaData = new Dictionary<string, string>();
            LE_EventInterface.RaiseCollectMetaData(this, new LE_CollectMetaDataEvent(metaData));
            int removedDuplicates;
            byte[] levelData = LE_SaveLoad.SaveCurrentLevelDataToByteArray(p_removeDuplicates, out removedDuplicates);
            byte[] levelMeta = LE_SaveLoad.SaveLevelMetaToByteArray(metaData);
            LE_EventInterface.RaiseSave(this, new LE_SaveEvent(levelData, levelMeta, removedDuplicates));
        }

        // The editor's Load button: raises OnLoad with the editor's load callbacks.
        public void LoadLevel()
        {
            if (LE_LevelEditorMain.Instance != null)
            {
                LE_EventInterface.RaiseLoad(this, LE_LevelEditorMain.Instance.GetLoadEvent());
            }
        }
    }
}

namespace LE_LevelEditor.Logic.GameGUI
{
    // The game imports this namespace but uses none of its types.
    public static class LE_GameGUI
    {
    }
}
