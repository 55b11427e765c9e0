// Stand-in for Unity's UnityEngine.Rigidbody: a non-kinematic body moves each fixed step by its velocity, gravity, the forces and torques added since the last step, drag and its constraints; then the joints hold it (Joints.cs). A kinematic body moves only where the game puts it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 inertiaTensor { get; set; } = Vector3.one;
        public float maxAngularVelocity { get; set; } = 7f;
        public int solverIterations { get; set; } = 6;

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        private Vector3 m_force;
        private Vector3 m_torque;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            m_force += ToAcceleration(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            m_torque += ToAcceleration(torque, mode);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            AddTorque(transform.rotation * torque, mode);
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            // The lever arm runs from the transform's position in this stub; Unity measures it
            // from the body's world center of mass.
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        // What the push does to the body over one fixed step, as an acceleration: a force and an
        // acceleration act for the step, an impulse and a velocity change at once.
        private Vector3 ToAcceleration(Vector3 push, ForceMode mode)
        {
            float perMass = mode == ForceMode.Force || mode == ForceMode.Impulse ? 1f / Mathf.Max(mass, 1e-7f) : 1f;
            float perStep = mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? 1f / Time.fixedDeltaTime : 1f;
            return push * (perMass * perStep);
        }

        internal static void Simulate(float dt)
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            List<Joint> joints = new List<Joint>();
            foreach (GameObject go in Lifecycle.AllGameObjects())
            {
                if (!go.IsLive)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    Rigidbody body = c as Rigidbody;
                    if ((object)body != null && !body.m_destroyed)
                    {
                        bodies.Add(body);
                    }
                    Joint joint = c as Joint;
                    if ((object)joint != null && !joint.m_destroyed)
                    {
                        joints.Add(joint);
                    }
                }
            }
            Vector3[] start = new Vector3[bodies.Count];
            for (int i = 0; i < bodies.Count; i++)
            {
                start[i] = bodies[i].transform.position;
                bodies[i].Integrate(dt);
            }
            if (joints.Count == 0)
            {
                return;
            }
            Joint.Solve(joints);
            // What a joint moved a body by counts in its velocity, as a position-based solver does.
            for (int i = 0; i < bodies.Count; i++)
            {
                Rigidbody body = bodies[i];
                if (!body.isKinematic)
                {
                    body.velocity = Frozen((body.transform.position - start[i]) / dt, (int)body.constraints);
                }
            }
        }

        private void Integrate(float dt)
        {
            Vector3 acceleration = m_force;
            Vector3 angularAcceleration = m_torque;
            m_force = m_torque = Vector3.zero;
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                acceleration += Physics.gravity;
            }
            Vector3 v = (velocity + acceleration * dt) * (1f / (1f + drag * dt));
            velocity = v = Frozen(v, (int)constraints);
            transform.position += v * dt;

            Vector3 inertia = inertiaTensor;
            // Torque is divided by the inertia tensor along world axes here, ignoring the body's
            // rotation; Unity applies the tensor in the body's own principal axes.
            Vector3 w = angularVelocity + new Vector3(angularAcceleration.x / Mathf.Max(inertia.x, 1e-7f), angularAcceleration.y / Mathf.Max(inertia.y, 1e-7f), angularAcceleration.z / Mathf.Max(inertia.z, 1e-7f)) * dt;
            w = Vector3.ClampMagnitude(w * (1f / (1f + angularDrag * dt)), maxAngularVelocity);
            angularVelocity = w = Frozen(w, (int)constraints >> 3);
            if (w.sqrMagnitude > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * transform.rotation;
            }
        }

        // The axes a constraint freezes (bits 1, 2, 3 for x, y, z) keep no speed.
        private static Vector3 Frozen(Vector3 v, int bits)
        {
            return new Vector3((bits & 2) != 0 ? 0f : v.x, (bits & 4) != 0 ? 0f : v.y, (bits & 8) != 0 ? 0f : v.z);
        }
    }
}
