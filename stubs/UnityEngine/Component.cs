// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: parts of a GameObject; enabled drives OnEnable/OnDisable.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic]
        private static GameObject s_constructingFor;

        internal GameObject m_gameObject;

        public Component()
        {
            m_gameObject = s_constructingFor;
        }

        internal static Component Create(Type type, GameObject owner)
        {
            GameObject previous = s_constructingFor;
            s_constructingFor = owner;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c.m_gameObject = owner;
                return c;
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            finally
            {
                s_constructingFor = previous;
            }
        }

        internal override string GetNameCore()
        {
            return (object)m_gameObject != null ? m_gameObject.m_name : m_name;
        }

        internal override void SetNameCore(string value)
        {
            if ((object)m_gameObject != null)
            {
                m_gameObject.m_name = value ?? "";
            }
            else
            {
                m_name = value ?? "";
            }
        }

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return (object)m_gameObject != null ? m_gameObject.m_transform : null; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_gameObject.GetComponentInParent<T>(false);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_enabledNow;
        internal Messages m_messages;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (!m_destroyed && (object)m_gameObject != null)
                {
                    Lifecycle.SyncBehaviour(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && !m_destroyed && (object)m_gameObject != null && m_gameObject.IsLive; }
        }

        internal override Object CloneShallow()
        {
            Behaviour copy = (Behaviour)base.CloneShallow();
            copy.m_awoken = false;
            copy.m_started = false;
            copy.m_enabledNow = false;
            return copy;
        }
    }
}
