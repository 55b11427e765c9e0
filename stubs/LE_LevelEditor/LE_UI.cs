// Stand-in for the runtime level editor's UI side: GUI interface, object/terrain 3-D gizmo holders, edit modes and the file selection popup (host UI: holders).
using UnityEngine;
using LapinerTools.uMyGUI;

namespace LE_LevelEditor.UI
{
    public enum LE_EObjectEditMode
    {
        MOVE
    }

    public class LE_GUI3dObject
    {
        public LE_Object SelectedObject { get; private set; }

        public void SelectObject(LE_Object p_object)
        {
            SelectedObject = p_object;
        }

        // Moves the editor camera onto the selection: there is no editor camera rig headless.
        public void Focus()
        {
        }
    }

    public class LE_GUI3dTerrain
    {
        public Terrain TerrainInstance;
    }

    public class LE_GUIInterface : MonoBehaviour
    {
        public static LE_GUIInterface Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void OnEditModeBtn(int p_editMode)
        {
            if (LE_LevelEditorMain.Instance != null)
            {
                LE_LevelEditorMain.Instance.OnEditModeBtn((LE_EEditMode)p_editMode);
            }
        }
    }

    public class LE_GUIInterface_uGUIimpl : MonoBehaviour
    {
        public LE_EObjectEditMode ObjectEditMode { get; private set; }

        public void SelectObjectMode(LE_EObjectEditMode p_editMode)
        {
            ObjectEditMode = p_editMode;
        }
    }

    public class LE_PopupFileSelection : uMyGUI_Popup
    {
    }
}
