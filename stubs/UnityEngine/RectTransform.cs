// Stand-in for Unity's UnityEngine.RectTransform: a Transform with a size, centred anchors and pivot; no layout pass runs.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        private Vector2 m_sizeDelta = new Vector2(100f, 100f);

        private RectTransform()
        {
        }

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
        }

        // Anchors and pivot sit at the centre, so the anchored position is the local position.
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_localPosition.x, m_localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return m_localPosition; }
            set { localPosition = value; }
        }

        public Vector2 offsetMin
        {
            get { return new Vector2(m_localPosition.x - m_sizeDelta.x * 0.5f, m_localPosition.y - m_sizeDelta.y * 0.5f); }
            set
            {
                Vector2 old = offsetMin;
                float dx = value.x - old.x;
                float dy = value.y - old.y;
                m_sizeDelta = new Vector2(m_sizeDelta.x - dx, m_sizeDelta.y - dy);
                anchoredPosition = new Vector2(m_localPosition.x + dx * 0.5f, m_localPosition.y + dy * 0.5f);
            }
        }

        public Rect rect
        {
            get { return new Rect(-0.5f * m_sizeDelta.x, -0.5f * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            m_sizeDelta = axis == Axis.Horizontal ? new Vector2(size, m_sizeDelta.y) : new Vector2(m_sizeDelta.x, size);
        }

        /// <summary>
        /// Empty here because the rect is worked out on each read, unlike Unity, which recalculates
        /// the rect data.
        /// </summary>
        public void ForceUpdateRectTransforms()
        {
        }
    }
}
