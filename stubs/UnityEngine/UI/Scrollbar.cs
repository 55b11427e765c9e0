// Stand-in for Unity's UnityEngine.UI.Scrollbar: a 0..1 value whose change fires onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        private float m_Value;
        private float m_Size = 0.2f;

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float before = value;
            // Unity also moves the handle here; this stub only stores the value.
            m_Value = Mathf.Clamp01(input);
            if (before != value)
            {
                onValueChanged.Invoke(value);
            }
        }
    }
}
