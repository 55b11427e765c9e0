// Stand-in for the engine's trigger contacts: each fixed step, a trigger collider whose world bounds overlap another collider's sends OnTriggerEnter, OnTriggerStay and OnTriggerExit to both objects, where one of the two moves as a body (a Rigidbody, or a CharacterController).
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Triggers
    {
        private static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            List<Collider> colliders = LiveColliders();
            int count = colliders.Count;
            Bounds[] bounds = new Bounds[count];
            Component[] bodies = new Component[count];
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            bool anyTrigger = false;
            for (int i = 0; i < count; i++)
            {
                anyTrigger |= colliders[i].isTrigger;
            }
            for (int i = 0; anyTrigger && i < count; i++)
            {
                bodies[i] = Body(colliders[i]);
                // Two colliders without a body never touch: only these need their bounds.
                if (colliders[i].isTrigger || (object)bodies[i] != null)
                {
                    bounds[i] = colliders[i].bounds;
                }
            }
            for (int i = 0; anyTrigger && i < count; i++)
            {
                Collider a = colliders[i];
                if (!a.isTrigger)
                {
                    continue;
                }
                for (int j = 0; j < count; j++)
                {
                    Collider b = colliders[j];
                    if (i == j || (b.isTrigger && j < i))
                    {
                        continue;
                    }
                    if (((object)bodies[i] == null && (object)bodies[j] == null) || ((object)bodies[i] != null && bodies[i] == bodies[j]))
                    {
                        continue;
                    }
                    if (bounds[i].Intersects(bounds[j]))
                    {
                        now.Add((a, b));
                    }
                }
            }

            HashSet<(Collider, Collider)> before = s_touching;
            s_touching = now;
            foreach ((Collider, Collider) pair in now)
            {
                if (before.Contains(pair))
                {
                    Send(pair, m => m.OnTriggerStay);
                }
                else
                {
                    Send(pair, m => m.OnTriggerEnter);
                }
            }
            // A pair that ends because a collider went away (destroyed, disabled, inactive) ends
            // without a message, as in the engine.
            foreach ((Collider, Collider) pair in before)
            {
                if (!now.Contains(pair) && IsLive(pair.Item1) && IsLive(pair.Item2))
                {
                    Send(pair, m => m.OnTriggerExit);
                }
            }
        }

        // The enabled colliders with a shape on active objects.
        internal static List<Collider> LiveColliders()
        {
            Collider.s_all.RemoveAll(c => c.m_destroyed);
            List<Collider> list = new List<Collider>();
            foreach (Collider collider in Collider.s_all)
            {
                if (collider.enabled && (object)collider.m_gameObject != null && collider.HasShape && collider.m_gameObject.IsLive)
                {
                    list.Add(collider);
                }
            }
            return list;
        }

        private static bool IsLive(Collider c)
        {
            return !c.m_destroyed && c.enabled && c.gameObject.IsLive;
        }

        // The body a collider moves with: the Rigidbody on it or on a parent, or the CharacterController itself.
        private static Component Body(Collider c)
        {
            Rigidbody body = c.GetComponentInParent<Rigidbody>();
            if ((object)body != null)
            {
                return body;
            }
            return c is CharacterController ? c : null;
        }

        // Trigger messages reach every script on each object, disabled ones too, as in the engine.
        private static void Send((Collider, Collider) pair, System.Func<Messages, System.Reflection.MethodInfo> pick)
        {
            SendTo(pair.Item1, pair.Item2, pick);
            SendTo(pair.Item2, pair.Item1, pick);
        }

        private static void SendTo(Collider self, Collider other, System.Func<Messages, System.Reflection.MethodInfo> pick)
        {
            GameObject go = self.gameObject;
            foreach (Component c in go.m_components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if ((object)b != null && !b.m_destroyed && b.m_awoken && go.IsLive)
                {
                    Messages.Call(b, pick(b.m_messages), new object[] { other });
                }
            }
        }
    }
}
