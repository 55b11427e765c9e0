// Stand-in for the Ultimate Rope Editor's UltimateRope: node list and an extension accumulator (no rope is simulated).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UltimateRope : MonoBehaviour
{
    public enum ERopeExtensionMode
    {
        LinearExtensionIncrement
    }

    [Serializable]
    public class RopeNode
    {
        public float fLength = 1.0f;
        public GameObject[] segmentLinks = new GameObject[0];
    }

    public List<RopeNode> RopeNodes = new List<RopeNode>();
    public float m_fCurrentExtension;

    public void Regenerate(bool resetNonSerializedData)
    {
    }

    public void ExtendRope(ERopeExtensionMode mode, float increment)
    {
        m_fCurrentExtension = Mathf.Max(0.0f, m_fCurrentExtension + increment);
    }
}
