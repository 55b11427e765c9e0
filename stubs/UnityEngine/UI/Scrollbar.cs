// Stand-in for Unity's UnityEngine.UI.Scrollbar: a 0..1 value (in steps if set) whose change fires onValueChanged.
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
        private int m_NumberOfSteps;

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
        public int numberOfSteps { get { return m_NumberOfSteps; } set { m_NumberOfSteps = value; Set(m_Value); } }

        public float value
        {
            get { return Stepped(m_Value); }
            set { Set(value); }
        }

        private float Stepped(float v)
        {
            if (m_NumberOfSteps > 1)
            {
                v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
            }
            return v;
        }

        private void Set(float input)
        {
            float before = value;
            m_Value = Mathf.Clamp01(input);
            if (before != value)
            {
                onValueChanged.Invoke(value);
            }
        }
    }
}
