// Stand-in for UIWidgets' small widgets the game uses: Tabs (real tab switching), Resizable (end-of-resize event), Tooltip and ColorPicker holders.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UIWidgets
{
    [Serializable]
    public class Tab
    {
        public string Name;
        public GameObject TabObject;
    }

    public class Tabs : MonoBehaviour
    {
        public Tab[] TabObjects = new Tab[0];
        public int selectedIndex;

        public void Initialize()
        {
            if (TabObjects.Length > 0)
            {
                Show(Mathf.Clamp(selectedIndex, 0, TabObjects.Length - 1));
            }
        }

        // Shows the tab with that name and hides the others; an unknown name changes nothing.
        public void SelectTab(string tabName, bool force)
        {
            int index = Array.FindIndex(TabObjects, tab => tab != null && tab.Name == tabName);
            if (index >= 0)
            {
                Show(index);
            }
        }

        private void Show(int index)
        {
            selectedIndex = index;
            for (int i = 0; i < TabObjects.Length; i++)
            {
                if (TabObjects[i] != null && TabObjects[i].TabObject != null)
                {
                    TabObjects[i].TabObject.SetActive(i == index);
                }
            }
        }
    }

    public class Resizable : MonoBehaviour
    {
        [Serializable]
        public class ResizableEvent : UnityEvent<Resizable>
        {
        }

        public ResizableEvent OnEndResize = new ResizableEvent();
    }

    public class Tooltip : MonoBehaviour
    {
        public GameObject TooltipObject;
    }

    public class ColorPicker : MonoBehaviour
    {
        public Color Color { get; set; } = Color.white;
    }
}

namespace UIWidgets.Extensions
{
    // The game imports this namespace but calls none of its extension methods.
    public static class UIWidgetsExtensions
    {
    }
}

namespace EasyLayout
{
    // Layout group: there is no layout pass headless, so the rebuild calls do nothing.
    public class EasyLayout : MonoBehaviour
    {
        public void RepositionUIElements()
        {
        }

        public void OnRectTransformRemoved()
        {
        }

        public void UpdateLayout()
        {
        }
    }
}
