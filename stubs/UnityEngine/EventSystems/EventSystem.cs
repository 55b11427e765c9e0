// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: the current system and the selected object, with select/deselect events; its input module moves the selection up and down and submits it.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Most recently enabled first; current is the first one still alive.
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;
        private float m_LastVertical;

        public static EventSystem current
        {
            get
            {
                for (int i = 0; i < s_Systems.Count; i++)
                {
                    if (s_Systems[i] != null)
                    {
                        return s_Systems[i];
                    }
                }
                return null;
            }
            set
            {
                s_Systems.Remove(value);
                if (value != null)
                {
                    s_Systems.Insert(0, value);
                }
            }
        }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            current = this;
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            base.OnDisable();
        }

        // The input module's part, as the game's Rewired module: the UIVertical action as it turns
        // away from zero (the arrows in the keyboard map) or W/S move the selection to the next or
        // previous button of its panel, UISubmit (Return) submits it.
        private void Update()
        {
            Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
            float vertical = player.GetAxisRaw("UIVertical");
            bool up = Input.GetKeyDown(KeyCode.W) || (vertical > 0f && m_LastVertical <= 0f);
            bool down = Input.GetKeyDown(KeyCode.S) || (vertical < 0f && m_LastVertical >= 0f);
            m_LastVertical = vertical;
            UI.Selectable selectable = m_CurrentSelected != null ? m_CurrentSelected.GetComponent<UI.Selectable>() : null;
            if (selectable == null || !selectable.IsActive())
            {
                return;
            }
            UI.Selectable next = up ? selectable.FindSelectableOnUp() : down ? selectable.FindSelectableOnDown() : null;
            if (next != null)
            {
                SetSelectedGameObject(next.gameObject);
            }
            else if (player.GetButtonDown("UISubmit"))
            {
                foreach (ISubmitHandler h in Handlers<ISubmitHandler>(m_CurrentSelected))
                {
                    h.OnSubmit(new BaseEventData(this));
                }
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            if (selected == m_CurrentSelected)
            {
                return;
            }
            m_SelectionGuard = true;
            try
            {
                GameObject previous = m_CurrentSelected;
                if (previous != null)
                {
                    foreach (IDeselectHandler h in Handlers<IDeselectHandler>(previous))
                    {
                        h.OnDeselect(pointer);
                    }
                }
                m_CurrentSelected = selected;
                if (selected != null)
                {
                    foreach (ISelectHandler h in Handlers<ISelectHandler>(selected))
                    {
                        h.OnSelect(pointer);
                    }
                }
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        // The components of an active object that take the event: enabled behaviours and other components.
        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> result = new List<T>();
            if (!go.activeInHierarchy)
            {
                return result;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                T handler = c as T;
                Behaviour b = c as Behaviour;
                if (handler != null && (b == null || b.isActiveAndEnabled))
                {
                    result.Add(handler);
                }
            }
            return result;
        }
    }
}
