// Stand-in for Unity's UnityEngine.Object: destroyed objects equal null; Instantiate clones a hierarchy; Destroy; Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;

        internal int m_instanceId = ++s_nextId;
        internal bool m_destroyed;
        internal bool m_destroyQueued;
        internal bool m_dying;
        internal string m_name = "";

        public string name
        {
            get { return GetNameCore(); }
            set { SetNameCore(value); }
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetNameCore()
        {
            return m_name;
        }

        internal virtual void SetNameCore(string value)
        {
            m_name = value ?? "";
        }

        public int GetInstanceID()
        {
            return m_instanceId;
        }

        public override string ToString()
        {
            if (m_destroyed)
            {
                return "null";
            }
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // A copy with fresh engine state; subclasses reset what must not be shared.
        internal virtual Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_instanceId = ++s_nextId;
            copy.m_destroyed = false;
            copy.m_destroyQueued = false;
            copy.m_dying = false;
            return copy;
        }

        #region Instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, true, position, rotation);
        }

        #endregion

        #region Destroy

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Lifecycle.QueueDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Lifecycle.DestroyNow(obj);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored here. In Unity it must be true before an asset can be
        /// destroyed.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            Lifecycle.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target))
            {
                return;
            }
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            // Any GameObject is marked, root or not. Unity warns that DontDestroyOnLoad only works
            // for root GameObjects and their components.
            if ((object)go != null)
            {
                go.m_dontDestroyOnLoad = true;
            }
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = Lifecycle.FindAll(type, false, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>(false);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            List<Object> found = Lifecycle.FindAll(typeof(T), includeInactive, false);
            T[] result = new T[found.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (T)found[i];
            }
            return result;
        }

        #endregion
    }

    // Deep copy of a GameObject hierarchy: MemberwiseClone of each component, then references into
    // the copied hierarchy are remapped, and containers and [Serializable] data are copied per clone.
    internal static class Cloner
    {
        private static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            if ((object)sourceGo == null && original is Component)
            {
                sourceGo = ((Component)original).gameObject;
            }
            if ((object)sourceGo == null)
            {
                Object copy = original.CloneShallow();
                copy.m_name = original.m_name + "(Clone)";
                Dictionary<object, object> plainMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                plainMap[original] = copy;
                FixFields(copy, plainMap);
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneGameObject(sourceGo, null, map);
            root.m_name = sourceGo.m_name + "(Clone)";
            foreach (object clone in new List<object>(map.Values))
            {
                if (clone is Component && !(clone is Transform))
                {
                    FixFields(clone, map);
                }
            }

            Transform src = sourceGo.m_transform;
            Transform dst = root.m_transform;
            if ((object)parent != null && !parent.m_destroyed)
            {
                dst.m_parent = parent;
                parent.m_children.Add(dst);
                if (worldStays)
                {
                    dst.position = src.position;
                    dst.rotation = src.rotation;
                }
            }
            else if ((object)src.m_parent != null)
            {
                dst.m_localPosition = src.position;
                dst.m_localRotation = src.rotation;
            }
            if (hasPose)
            {
                dst.position = position;
                dst.rotation = rotation;
            }

            Lifecycle.RegisterTree(root);
            Lifecycle.SyncTree(root);
            return (Object)map[original];
        }

        private static GameObject CloneGameObject(GameObject src, GameObject parentClone, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.m_name, true);
            go.m_activeSelf = src.m_activeSelf;
            go.layer = src.layer;
            go.m_tag = src.m_tag;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            foreach (Component c in src.m_components)
            {
                if (c.m_destroyed)
                {
                    continue;
                }
                // Every field is copied from the source, serialized or not. Unity's Instantiate
                // copies only serialized fields and leaves the others at their initial values.
                Component k = (Component)c.CloneShallow();
                k.m_gameObject = go;
                Transform t = k as Transform;
                if ((object)t != null)
                {
                    t.m_children = new List<Transform>();
                    t.m_parent = (object)parentClone != null ? parentClone.m_transform : null;
                    go.m_transform = t;
                }
                go.m_components.Add(k);
                map[c] = k;
            }
            if ((object)parentClone != null)
            {
                parentClone.m_transform.m_children.Add(go.m_transform);
            }
            foreach (Transform child in src.m_transform.m_children)
            {
                if (!child.m_destroyed)
                {
                    CloneGameObject(child.m_gameObject, go, map);
                }
            }
            return go;
        }

        private sealed class FieldSet
        {
            public FieldInfo[] Fields;
            public bool[] Serialized;
        }

        private static readonly Dictionary<Type, FieldSet> s_sets = new Dictionary<Type, FieldSet>();

        private static FieldSet FieldsOf(Type type)
        {
            FieldSet set;
            if (s_sets.TryGetValue(type, out set))
            {
                return set;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            List<bool> serialized = new List<bool>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                    || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.IsInitOnly || ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || ft.IsPointer || (ft.IsValueType && !ft.IsGenericType))
                    {
                        continue;
                    }
                    list.Add(f);
                    serialized.Add(!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || HasSerializeField(f)));
                }
            }
            set = new FieldSet { Fields = list.ToArray(), Serialized = serialized.ToArray() };
            s_sets[type] = set;
            return set;
        }

        private static bool HasSerializeField(FieldInfo f)
        {
            foreach (CustomAttributeData a in f.CustomAttributes)
            {
                if (a.AttributeType.Name == "SerializeField")
                {
                    return true;
                }
            }
            return false;
        }

        internal static void FixFields(object obj, Dictionary<object, object> map)
        {
            FixFields(obj, obj.GetType(), map, 0);
        }

        private static void FixFields(object obj, Type type, Dictionary<object, object> map, int depth)
        {
            FieldSet set = FieldsOf(type);
            for (int i = 0; i < set.Fields.Length; i++)
            {
                FieldInfo f = set.Fields[i];
                object value = f.GetValue(obj);
                if (value == null)
                {
                    continue;
                }
                object copy = CloneValue(value, map, set.Serialized[i], depth);
                if (!ReferenceEquals(copy, value))
                {
                    f.SetValue(obj, copy);
                }
            }
        }

        // Engine objects inside the copy are remapped; arrays and collections get a copy per clone;
        // [Serializable] data in serialized fields is copied by value, as the engine's serializer would.
        private static object CloneValue(object value, Dictionary<object, object> map, bool deep, int depth)
        {
            if (value == null || value is string)
            {
                return value;
            }
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsValueType)
            {
                return value;
            }
            if (value is Delegate)
            {
                return Retarget((Delegate)value, map);
            }
            object done;
            if (map.TryGetValue(value, out done))
            {
                return done;
            }
            if (depth > 10)
            {
                return value;
            }
            if (type.IsArray)
            {
                Array array = (Array)value;
                Array copy = (Array)array.Clone();
                map[value] = copy;
                Type element = type.GetElementType();
                if (array.Rank == 1 && !element.IsPrimitive && !element.IsEnum && element != typeof(string) && !(element.IsValueType && !element.IsGenericType))
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(CloneValue(array.GetValue(i), map, deep, depth + 1), i);
                    }
                }
                return copy;
            }
            if (type.IsGenericType)
            {
                Type def = type.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    IList source = (IList)value;
                    IList copy = (IList)Activator.CreateInstance(type, source.Count);
                    map[value] = copy;
                    foreach (object item in source)
                    {
                        copy.Add(CloneValue(item, map, deep, depth + 1));
                    }
                    return copy;
                }
                if (def == typeof(Dictionary<,>) || def == typeof(HashSet<>) || def == typeof(Queue<>) || def == typeof(Stack<>))
                {
                    object copy = def == typeof(Stack<>) ? Activator.CreateInstance(type, Reverse((IEnumerable)value)) : Activator.CreateInstance(type, value);
                    map[value] = copy;
                    return copy;
                }
            }
            if (!deep || !type.IsDefined(typeof(SerializableAttribute), false) || type.IsAbstract || (type.Namespace != null && type.Namespace.StartsWith("System")))
            {
                return value;
            }
            object clone = s_memberwiseClone.Invoke(value, null);
            map[value] = clone;
            FixFields(clone, type, map, depth + 1);
            return clone;
        }

        private static IEnumerable Reverse(IEnumerable items)
        {
            List<object> list = new List<object>();
            foreach (object item in items)
            {
                list.Add(item);
            }
            list.Reverse();
            Type element = items.GetType().GetGenericArguments()[0];
            Array typed = Array.CreateInstance(element, list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                typed.SetValue(list[i], i);
            }
            return typed;
        }

        private static Delegate Retarget(Delegate d, Dictionary<object, object> map)
        {
            Delegate[] parts = d.GetInvocationList();
            bool changed = false;
            for (int i = 0; i < parts.Length; i++)
            {
                object target = parts[i].Target;
                object mapped;
                if (target is Object && map.TryGetValue(target, out mapped))
                {
                    parts[i] = Delegate.CreateDelegate(parts[i].GetType(), mapped, parts[i].Method);
                    changed = true;
                }
            }
            return changed ? Delegate.Combine(parts) : d;
        }
    }
}
