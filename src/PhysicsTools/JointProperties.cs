using System;

namespace PhysicsTools
{
    // Settings shared by every joint of a rope.
    [Serializable]
    public class JointProperties
    {
        // 0 means the joints never break (see Rope.setBreakingForce).
        public float breakingForce = 0.0f;
        // Fraction of a segment by which neighbouring segments overlap; the joints sit in the middle
        // of the overlap, at +-(1 - offsetScale) along the segment's local Y axis.
        public float offsetScale = 0.0f;
        // Each segment is turned this much further about the rope axis than the one before it.
        public float twistOffsetDeg = 0.0f;
    }
}
