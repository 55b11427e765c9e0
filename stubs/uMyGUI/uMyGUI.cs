// Stand-in for LapinerTools uMyGUI: a popup manager handing out named popups, text popups that write their header and message into their Texts, and a tab box.
using System.Collections.Generic;
using UnityEngine;

namespace LapinerTools.uMyGUI
{
    public class uMyGUI_PopupManager : MonoBehaviour
    {
        private static uMyGUI_PopupManager s_instance;

        private readonly Dictionary<string, uMyGUI_Popup> m_popups = new Dictionary<string, uMyGUI_Popup>();

        // The popup canvas is host UI: one manager is made on first use when the scene has none.
        public static uMyGUI_PopupManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = FindObjectOfType<uMyGUI_PopupManager>();
                }
                if (s_instance == null)
                {
                    s_instance = new GameObject("uMyGUI_PopupManager").AddComponent<uMyGUI_PopupManager>();
                }
                return s_instance;
            }
        }

        // A popup of that name below the manager, or a new text popup.
        public uMyGUI_Popup ShowPopup(string popupName)
        {
            uMyGUI_Popup popup;
            if (!m_popups.TryGetValue(popupName, out popup) || popup == null)
            {
                Transform child = transform.Find(popupName);
                popup = child != null ? child.GetComponent<uMyGUI_Popup>() : null;
                if (popup == null)
                {
                    GameObject go = new GameObject(popupName);
                    go.transform.SetParent(transform, false);
                    popup = go.AddComponent<uMyGUI_PopupText>();
                }
                m_popups[popupName] = popup;
            }
            popup.Show();
            return popup;
        }

        public void HidePopup(string popupName)
        {
            uMyGUI_Popup popup;
            if (m_popups.TryGetValue(popupName, out popup) && popup != null)
            {
                popup.Hide();
            }
        }
    }

    public class uMyGUI_Popup : MonoBehaviour
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }

    public class uMyGUI_PopupText : uMyGUI_Popup
    {
        private readonly List<string> m_buttons = new List<string>();

        public UnityEngine.UI.Text m_header;
        public UnityEngine.UI.Text m_body;

        public override void Show()
        {
            m_buttons.Clear();
            base.Show();
        }

        public uMyGUI_PopupText SetText(string header, string body)
        {
            if (m_header != null)
            {
                m_header.text = header;
            }
            if (m_body != null)
            {
                m_body.text = body;
            }
            return this;
        }

        public void ShowButton(string buttonName)
        {
            m_buttons.Add(buttonName);
        }

        // A shown button closes the popup when clicked; nothing clicks it unless asked.
        public void OnButtonClick(string buttonName)
        {
            if (m_buttons.Contains(buttonName))
            {
                Hide();
            }
        }
    }

    public class uMyGUI_TabBox : MonoBehaviour
    {
        public int SelectedTab { get; private set; }

        public void SelectTab(int index)
        {
            SelectedTab = index;
        }
    }
}
