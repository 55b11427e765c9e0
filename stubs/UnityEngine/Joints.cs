// Stand-in for Unity's UnityEngine.Joint and ConfigurableJoint with their limit/drive structs: after each fixed step a joint keeps its body within its reach (its anchors and linear limit) of the connected body or, without one, of its world anchor; drives and springs are held only.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct SoftJointLimit
    {
        public float limit { get; set; }
    }

    public struct SoftJointLimitSpring
    {
        public float spring { get; set; }
        public float damper { get; set; }
    }

    public struct JointDrive
    {
        public float positionSpring { get; set; }
        public float positionDamper { get; set; }
        public float maximumForce { get; set; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public float breakForce { get; set; } = float.PositiveInfinity;

        internal virtual float Limit { get { return 0f; } }

        private const int Iterations = 12;

        // Position-based: each joint pulls its two ends back within reach, the lighter end the
        // more, a kinematic end not at all; passes to and fro settle a chain such as a rope.
        internal static void Solve(List<Joint> joints)
        {
            Rigidbody[] bodies = new Rigidbody[joints.Count];
            for (int i = 0; i < joints.Count; i++)
            {
                bodies[i] = joints[i].GetComponent<Rigidbody>();
            }
            for (int pass = 0; pass < Iterations; pass++)
            {
                for (int k = 0; k < joints.Count; k++)
                {
                    int i = pass % 2 == 0 ? k : joints.Count - 1 - k;
                    if (!IsNull(bodies[i]))
                    {
                        joints[i].Hold(bodies[i]);
                    }
                }
            }
        }

        private void Hold(Rigidbody body)
        {
            Rigidbody other = IsNull(connectedBody) ? null : connectedBody;
            Transform a = transform;
            Vector3 pa = a.position;
            Vector3 pb = (object)other != null ? other.transform.position : connectedAnchor;
            float reach = (a.TransformPoint(anchor) - pa).magnitude + Limit;
            if ((object)other != null)
            {
                reach += (other.transform.TransformPoint(connectedAnchor) - pb).magnitude;
            }
            Vector3 d = pb - pa;
            float distance = d.magnitude;
            if (distance <= reach)
            {
                return;
            }
            float wa = body.isKinematic ? 0f : 1f / Mathf.Max(body.mass, 1e-7f);
            float wb = (object)other == null || other.isKinematic ? 0f : 1f / Mathf.Max(other.mass, 1e-7f);
            if (wa + wb <= 0f)
            {
                return;
            }
            Vector3 correction = d * ((distance - reach) / distance / (wa + wb));
            a.position = pa + correction * wa;
            if (wb > 0f)
            {
                other.transform.position = pb - correction * wb;
            }
        }
    }

    public class ConfigurableJoint : Joint
    {
        public SoftJointLimit linearLimit { get; set; }
        internal override float Limit { get { return linearLimit.limit; } }
        public SoftJointLimitSpring linearLimitSpring { get; set; }
        public JointDrive xDrive { get; set; }
        public JointDrive yDrive { get; set; }
        public JointDrive zDrive { get; set; }
        public JointDrive angularXDrive { get; set; }
        public JointDrive angularYZDrive { get; set; }
    }
}
