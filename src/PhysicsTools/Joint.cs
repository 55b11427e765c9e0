using UnityEngine;

namespace PhysicsTools
{
    // A rope joint: the ConfigurableJoint that holds a segment either to its next segment or to an
    // attachment point. The segment's local Y axis runs along the rope; its ends are at -1 and +1.
    public class Joint
    {
        public UnityEngine.Joint joint;

        // Holds the segment seg at the world point attachPt, on attachTo or, without it, on the
        // world. A body without a Rigidbody gets a kinematic one, so the rope follows it; the rope
        // records it among the components it created.
        public Joint(GameObject seg, GameObject attachTo, Vector3 attachPt, Vector3 axis, JointProperties prop, Rope rope, int connectedAxis)
        {
            ConfigurableJoint cj = seg.AddComponent<ConfigurableJoint>();
            cj.autoConfigureConnectedAnchor = false;

            Rigidbody attachBody = null;
            if (attachTo != null)
            {
                attachBody = attachTo.GetComponent<Rigidbody>();
                if (attachBody == null)
                {
                    attachBody = attachTo.AddComponent<Rigidbody>();
                    attachBody.isKinematic = true;
                    rope.lstComponentsCreated.Add(attachBody);
                }
            }

            cj.connectedBody = attachBody;
            cj.connectedAnchor = attachBody != null ? attachBody.transform.InverseTransformPoint(attachPt) : attachPt;
            cj.anchor = seg.transform.InverseTransformPoint(attachPt);

            // A point at the segment's start (local Y below 0) is the rope's start, else its end;
            // each end has its own spring.
            cj.linearLimitSpring = cj.anchor.y < 0.0f ? rope.getStartJtSpring() : rope.getEndJtSpring();
            cj.linearLimit = new SoftJointLimit() { limit = 0.01f };
            cj.breakForce = prop.breakingForce != 0 ? prop.breakingForce : 1e10f;

            joint = cj;
        }

        // Links two neighbouring segments: the joint sits on seg1 and holds seg2 where the two
        // overlap. seg2 is turned by twistOffset about its own axis.
        public Joint(Segment seg1, Segment seg2, JointProperties prop, SegmentPropertiesBase segProp, Quaternion twistOffset)
        {
            seg2.seg.transform.rotation = seg2.seg.transform.rotation * twistOffset;

            ConfigurableJoint cj = seg1.seg.AddComponent<ConfigurableJoint>();
            cj.autoConfigureConnectedAnchor = false;
            cj.connectedBody = seg2.body;
            cj.anchor = new Vector3(0.0f, 1.0f - prop.offsetScale, 0.0f);
            cj.connectedAnchor = new Vector3(0.0f, -1.0f + prop.offsetScale, 0.0f);
            cj.breakForce = prop.breakingForce != 0 ? prop.breakingForce : 1e10f;

            joint = cj;
        }
    }
}
