using System;
using UnityEngine;

namespace PhysicsTools
{
    // One point the rope passes through. With obj set, localPos is in obj's space and the point
    // follows it; otherwise localPos is in the rope's space. An attached point holds the rope with a
    // joint; slackFraction above 1 lets the rope sag as a catenary towards the next point.
    [Serializable]
    public class ControlPoint
    {
        public GameObject obj;
        public Vector3 localPos = Vector3.zero;
        public bool attached = false;
        public float slackFraction = 1.0f;

        public ControlPoint clone()
        {
            ControlPoint copy = new ControlPoint();
            copy.obj = obj;
            copy.localPos = localPos;
            copy.attached = attached;
            copy.slackFraction = slackFraction;
            return copy;
        }

        public bool compare(ControlPoint other)
        {
            if (other == null)
                return false;

            return obj == other.obj && localPos == other.localPos && attached == other.attached && slackFraction == other.slackFraction;
        }
    }
}
