// Stand-in for the runtime level editor's place-object command: places a copy of a prefab at a transform's pose.
using UnityEngine;
using LE_LevelEditor.UI;

namespace LE_LevelEditor.Commands
{
    public class LE_CmdPlaceObject
    {
        private readonly LE_GUI3dObject m_gui3d;
        private readonly LE_Object m_prefab;
        private readonly Transform m_placement;
        private readonly string m_resourcePath;

        public LE_Object PlacedObject { get; private set; }

        public LE_CmdPlaceObject(LE_GUI3dObject p_gui3d, LE_Object p_prefab, Transform p_placement, string p_resourcePath)
        {
            m_gui3d = p_gui3d;
            m_prefab = p_prefab;
            m_placement = p_placement;
            m_resourcePath = p_resourcePath;
        }

        // The copy is named after the prefab and remembers its resource path, so a saved level can
        // place it again; the prefab is registered under that path.
        public bool Execute()
        {
            if (m_prefab == null)
            {
                return false;
            }
            LE_Object.RegisterPrefab(m_resourcePath, m_prefab);
            Transform pose = m_placement != null ? m_placement : m_prefab.transform;
            PlacedObject = LE_Object.Spawn(m_resourcePath, m_prefab.name, pose.position, pose.rotation, pose.localScale);
            if (PlacedObject == null)
            {
                return false;
            }
            if (LE_LevelEditorMain.Instance != null)
            {
                LE_LevelEditorMain.Instance.MarkChanged();
            }
            return true;
        }
    }
}
