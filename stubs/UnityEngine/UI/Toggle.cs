// Stand-in for Unity's UnityEngine.UI.Toggle: an on/off value whose change fires onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                // Unity also updates a ToggleGroup here.
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
