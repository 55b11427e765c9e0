// Stand-in for Unity's UnityEngine.GameObject: a live object with components, active state and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isPrefab;
        internal bool m_dontDestroyOnLoad;
        internal string m_tag = "Untagged";

        /// <summary>
        /// Any int is stored here, while Unity's layer accepts only 0 to 31 and logs an error for
        /// anything else.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            m_name = name ?? "";
            m_transform = (Transform)Component.Create(typeof(Transform), this);
            m_components.Add(m_transform);
            Lifecycle.Register(this);
            if (components != null)
            {
                foreach (Type t in components)
                {
                    AddComponent(t);
                }
            }
        }

        // A bare object for the cloner: no Transform, not registered.
        internal GameObject(string name, bool bare)
        {
            m_name = name ?? "";
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is stored here, while Unity throws when the tag is not defined in the
            // project's tag settings.
            set { m_tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed)
                {
                    return false;
                }
                for (Transform t = m_transform; (object)t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Active in the running scene: active in hierarchy and not part of a prefab template.
        internal bool IsLive
        {
            get
            {
                if (m_destroyed)
                {
                    return false;
                }
                Transform t = m_transform;
                while (true)
                {
                    GameObject g = t.m_gameObject;
                    if (!g.m_activeSelf)
                    {
                        return false;
                    }
                    if ((object)t.m_parent == null)
                    {
                        return !g.m_isPrefab;
                    }
                    t = t.m_parent;
                }
            }
        }

        internal bool InPrefab
        {
            get
            {
                Transform t = m_transform;
                while ((object)t.m_parent != null)
                {
                    t = t.m_parent;
                }
                return t.m_gameObject.m_isPrefab;
            }
        }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value)
            {
                return;
            }
            m_activeSelf = value;
            Lifecycle.SyncTree(this);
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (m_destroyed || componentType == null)
            {
                return null;
            }
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.IsInterface)
            {
                Debug.LogError("AddComponent: '" + componentType.Name + "' is not a component type that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return ReplaceTransform(componentType);
            }
            foreach (Type required in Lifecycle.RequiredComponents(componentType))
            {
                if (GetComponent(required) == null && !required.IsAbstract && !required.IsInterface)
                {
                    AddComponent(required);
                }
            }
            Component c = Component.Create(componentType, this);
            m_components.Add(c);
            Behaviour b = c as Behaviour;
            if ((object)b != null)
            {
                Lifecycle.AddBehaviour(b);
                Lifecycle.SyncBehaviour(b);
            }
            return c;
        }

        private Transform ReplaceTransform(Type type)
        {
            Transform old = m_transform;
            if (type.IsInstanceOfType(old))
            {
                return old;
            }
            Transform t = (Transform)Component.Create(type, this);
            t.m_localPosition = old.m_localPosition;
            t.m_localRotation = old.m_localRotation;
            t.m_localScale = old.m_localScale;
            t.m_parent = old.m_parent;
            t.m_children = old.m_children;
            foreach (Transform child in t.m_children)
            {
                child.m_parent = t;
            }
            if ((object)old.m_parent != null)
            {
                int i = old.m_parent.m_children.IndexOf(old);
                old.m_parent.m_children[i] = t;
            }
            m_components[m_components.IndexOf(old)] = t;
            m_transform = t;
            old.m_children = new List<Transform>();
            old.m_parent = null;
            old.m_destroyed = true;
            return t;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T)
                {
                    result.Add((T)(object)c);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)FindInChildren(m_transform, typeof(T), includeInactive);
        }

        private static Component FindInChildren(Transform t, Type type, bool includeInactive)
        {
            GameObject go = t.m_gameObject;
            if (includeInactive || go.activeInHierarchy)
            {
                Component c = go.GetComponent(type);
                if ((object)c != null)
                {
                    return c;
                }
            }
            foreach (Transform child in t.m_children)
            {
                Component c = FindInChildren(child, type, includeInactive);
                if ((object)c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(m_transform, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> results)
        {
            GameObject go = t.m_gameObject;
            if (includeInactive || go.activeInHierarchy)
            {
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && c is T)
                    {
                        results.Add((T)(object)c);
                    }
                }
            }
            foreach (Transform child in t.m_children)
            {
                CollectInChildren(child, includeInactive, results);
            }
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_transform; (object)t != null; t = t.m_parent)
            {
                if (includeInactive || t.m_gameObject.activeInHierarchy)
                {
                    T c = t.m_gameObject.GetComponent<T>();
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return default(T);
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Deliver(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal bool Deliver(string methodName, object value)
        {
            if (!IsLive || string.IsNullOrEmpty(methodName))
            {
                return false;
            }
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c.m_destroyed || !(c is MonoBehaviour))
                {
                    continue;
                }
                MethodInfo m = Messages.FindForSend(c.GetType(), methodName, value);
                if (m == null)
                {
                    continue;
                }
                received = true;
                Messages.Call(c, m, Messages.ArgsFor(m, value));
            }
            return received;
        }

        #endregion

        #region Find

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string[] parts = name.Trim('/').Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in Lifecycle.AllGameObjects())
            {
                if (go.IsLive && MatchesPath(go, parts, rooted))
                {
                    return go;
                }
            }
            return null;
        }

        private static bool MatchesPath(GameObject go, string[] parts, bool rooted)
        {
            Transform t = go.m_transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if ((object)t == null || t.m_gameObject.m_name != parts[i])
                {
                    return false;
                }
                t = t.m_parent;
            }
            return !rooted || (object)t == null;
        }

        /// <summary>
        /// Only component types that Type.GetType finds are added, and no mesh is assigned. In
        /// Unity, a primitive always comes with its mesh and a collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            AddIfPresent(go, "UnityEngine.MeshFilter");
            AddIfPresent(go, "UnityEngine.MeshRenderer");
            switch (type)
            {
                case PrimitiveType.Sphere:
                    AddIfPresent(go, "UnityEngine.SphereCollider");
                    break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder:
                    AddIfPresent(go, "UnityEngine.CapsuleCollider");
                    break;
                case PrimitiveType.Cube:
                    AddIfPresent(go, "UnityEngine.BoxCollider");
                    break;
                default:
                    AddIfPresent(go, "UnityEngine.MeshCollider");
                    break;
            }
            return go;
        }

        private static void AddIfPresent(GameObject go, string typeName)
        {
            Type t = Type.GetType(typeName);
            if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
            {
                go.AddComponent(t);
            }
        }

        #endregion
    }
}
