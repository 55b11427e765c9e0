// Stand-in for the Unity player loop: the start drives frames, input, scene building and quitting through EngineHost.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static string s_persistentDataPath;
        private static bool s_inFrame;
        private static bool s_switching;
        private static string s_pendingScene;
        private static LoadSceneMode s_pendingMode;

        public static bool QuitRequested { get; set; }

        public static Action<string> SceneBuilder { get; set; }

        /// <summary>
        /// English unless set here; Unity reports the device's language.
        /// </summary>
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

        public static int ExceptionCount { get; set; }

        public static Exception LastException { get; set; }

        public static string PersistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(s_persistentDataPath))
                {
                    // Unset or empty falls back to a folder under the system temp path; Unity
                    // gives a per-application folder.
                    s_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                }
                return s_persistentDataPath;
            }
            set { s_persistentDataPath = value; }
        }

        public static void Frame()
        {
            if (s_inFrame)
            {
                throw new InvalidOperationException("EngineHost.Frame() was called during a frame.");
            }
            s_inFrame = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                Lifecycle.RunStarts();
                Lifecycle.RunFixedSteps();
                Lifecycle.RunStarts();
                Lifecycle.RunUpdate();
                Scheduler.RunPhase(Scheduler.PhaseNormal);
                Animator.UpdateAll(Time.deltaTime);
                Lifecycle.RunLateUpdate();
                Scheduler.RunPhase(Scheduler.PhaseEndOfFrame);
                Lifecycle.ProcessDestroyQueue();
                Input.EndFrame();
            }
            finally
            {
                s_inFrame = false;
            }
            SwitchPendingScenes();
            Lifecycle.Compact();
        }

        /// <summary>Starts the behaviours enabled since the last frame, as Unity does before the
        /// EventSystem hands on a click.</summary>
        public static void RunPendingStarts()
        {
            Lifecycle.RunStarts();
        }

        public static void Quit()
        {
            // Here quitting only sets QuitRequested and sends OnApplicationQuit, and frames go on
            // until the caller stops; Unity's player exits.
            QuitRequested = true;
            Lifecycle.Broadcast(m => m.OnApplicationQuit, null);
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key, 1);
        }

        public static void HoldKey(KeyCode key, float seconds)
        {
            Input.Press(key, (int)Math.Round(seconds / Time.Step));
        }

        public static void SetAxis(string name, float value)
        {
            Input.SetAxis(name, value);
        }

        // A prefab template: never active in the scene (no messages, not found), survives scene loads,
        // and Instantiate makes live copies of it.
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            go.m_isPrefab = true;
            if (components != null)
            {
                foreach (Type t in components)
                {
                    go.AddComponent(t);
                }
            }
            return go;
        }

        public static void ResetAll()
        {
            s_pendingScene = null;
            Lifecycle.DestroyEverything();
            Scheduler.Reset();
            Animator.Reset();
            Time.Reset();
            Input.Reset();
            Cursor.Reset();
            PlayerPrefs.Reset();
            SceneManager.s_active = "";
            QuitRequested = false;
            ExceptionCount = 0;
            LastException = null;
        }

        internal static void RequestScene(string name, LoadSceneMode mode)
        {
            s_pendingScene = name;
            s_pendingMode = mode;
            // Outside a frame the scene switches at once, unlike Unity, whose LoadScene takes
            // effect on the next frame; a request made during a frame switches after it ends.
            if (!s_inFrame && !s_switching)
            {
                SwitchPendingScenes();
            }
        }

        private static void SwitchPendingScenes()
        {
            int guard = 0;
            while (s_pendingScene != null && guard++ < 16)
            {
                string name = s_pendingScene;
                LoadSceneMode mode = s_pendingMode;
                s_pendingScene = null;
                s_switching = true;
                try
                {
                    if (SceneManager.s_active == "")
                    {
                        Screen.OpenWindow();
                    }
                    if (mode == LoadSceneMode.Single)
                    {
                        Lifecycle.ProcessDestroyQueue();
                        Lifecycle.DestroyScene();
                        SceneManager.s_active = name;
                    }
                    Action<string> builder = SceneBuilder;
                    if (builder != null)
                    {
                        builder(name);
                    }
                }
                finally
                {
                    s_switching = false;
                }
                Lifecycle.Compact();
            }
        }
    }

    // The live objects and the lifecycle messages: Awake, OnEnable, Start, the updates, OnDisable, OnDestroy.
    internal static class Lifecycle
    {
        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        private static readonly List<Behaviour> s_unstarted = new List<Behaviour>();
        private static readonly List<Object> s_destroyQueue = new List<Object>();
        private static readonly Dictionary<Type, Type[]> s_required = new Dictionary<Type, Type[]>();
        private static bool s_dirty;

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static void RegisterTree(GameObject root)
        {
            List<GameObject> nodes = new List<GameObject>();
            CollectTree(root, nodes);
            foreach (GameObject go in nodes)
            {
                s_objects.Add(go);
                foreach (Component c in go.m_components)
                {
                    Behaviour b = c as Behaviour;
                    if ((object)b != null)
                    {
                        AddBehaviour(b);
                    }
                }
            }
        }

        internal static void AddBehaviour(Behaviour b)
        {
            b.m_messages = Messages.For(b.GetType());
            s_behaviours.Add(b);
            s_unstarted.Add(b);
        }

        internal static List<GameObject> AllGameObjects()
        {
            return s_objects;
        }

        internal static void CollectTree(GameObject root, List<GameObject> into)
        {
            into.Add(root);
            foreach (Transform child in root.m_transform.m_children)
            {
                CollectTree(child.m_gameObject, into);
            }
        }

        internal static Type[] RequiredComponents(Type type)
        {
            Type[] result;
            if (s_required.TryGetValue(type, out result))
            {
                return result;
            }
            List<Type> list = new List<Type>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (CustomAttributeData a in t.GetCustomAttributesData())
                {
                    if (a.AttributeType.Name != "RequireComponent" && a.AttributeType.Name != "RequireComponentAttribute")
                    {
                        continue;
                    }
                    foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                    {
                        Type required = arg.Value as Type;
                        if (required != null && typeof(Component).IsAssignableFrom(required) && !list.Contains(required))
                        {
                            list.Add(required);
                        }
                    }
                }
            }
            result = list.ToArray();
            s_required[type] = result;
            return result;
        }

        #region Active state

        // Brings a behaviour in line with its object's state: Awake on first activation, OnEnable/OnDisable on change.
        internal static void SyncBehaviour(Behaviour b)
        {
            if (b.m_destroyed || b.m_dying)
            {
                return;
            }
            GameObject go = b.m_gameObject;
            if (go.IsLive)
            {
                if (!b.m_awoken)
                {
                    b.m_awoken = true;
                    Messages.Call(b, b.m_messages.Awake, null);
                }
                if (b.m_enabled && !b.m_enabledNow && go.IsLive && !b.m_destroyed)
                {
                    b.m_enabledNow = true;
                    Messages.Call(b, b.m_messages.OnEnable, null);
                }
            }
            bool live = go.IsLive;
            if ((!live || !b.m_enabled) && b.m_enabledNow)
            {
                b.m_enabledNow = false;
                Messages.Call(b, b.m_messages.OnDisable, null);
            }
            if (!live && b is MonoBehaviour)
            {
                Scheduler.StopAll((MonoBehaviour)b);
            }
        }

        internal static void SyncTree(GameObject go)
        {
            if (go.m_destroyed)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if ((object)b != null)
                {
                    SyncBehaviour(b);
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                SyncTree(child.m_gameObject);
            }
        }

        #endregion

        #region Player loop

        internal static void RunStarts()
        {
            for (int pass = 0; pass < 16 && s_unstarted.Count > 0; pass++)
            {
                bool any = false;
                Behaviour[] batch = s_unstarted.ToArray();
                foreach (Behaviour b in batch)
                {
                    if (b.m_started || !b.m_enabledNow || b.m_destroyed)
                    {
                        continue;
                    }
                    b.m_started = true;
                    any = true;
                    object result = Messages.Call(b, b.m_messages.Start, null);
                    System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
                    if (routine != null && b is MonoBehaviour && !b.m_destroyed)
                    {
                        ((MonoBehaviour)b).StartCoroutine(routine);
                    }
                }
                s_unstarted.RemoveAll(b => b.m_destroyed || b.m_started);
                if (!any)
                {
                    break;
                }
            }
        }

        private static void RunMessage(Func<Messages, MethodInfo> pick)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (!b.m_enabledNow || !b.m_started || b.m_destroyed)
                {
                    continue;
                }
                MethodInfo m = pick(b.m_messages);
                if (m != null)
                {
                    Messages.Call(b, m, null);
                }
            }
        }

        internal static void RunUpdate()
        {
            RunMessage(m => m.Update);
        }

        internal static void RunLateUpdate()
        {
            RunMessage(m => m.LateUpdate);
        }

        internal static void RunFixedSteps()
        {
            int steps = 0;
            int maxSteps = Math.Max(1, (int)Math.Ceiling(Time.MaximumDeltaTime / Time.fixedDeltaTime));
            while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-6)
            {
                if (steps++ >= maxSteps)
                {
                    Time.s_fixedTime = Time.s_time;
                    break;
                }
                Time.s_fixedTime += Time.fixedDeltaTime;
                Time.s_inFixedStep = true;
                try
                {
                    RunMessage(m => m.FixedUpdate);
                    Rigidbody.Simulate(Time.fixedDeltaTime);
                    Triggers.Step();
                }
                finally
                {
                    Time.s_inFixedStep = false;
                }
            }
        }

        internal static void Broadcast(Func<Messages, MethodInfo> pick, object[] args)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (b.m_destroyed || !b.m_awoken || !b.m_gameObject.IsLive)
                {
                    continue;
                }
                MethodInfo m = pick(b.m_messages);
                if (m != null)
                {
                    Messages.Call(b, m, args);
                }
            }
        }

        #endregion

        #region Destroy

        internal static void QueueDestroy(Object o)
        {
            if (o.m_destroyQueued)
            {
                return;
            }
            o.m_destroyQueued = true;
            s_destroyQueue.Add(o);
        }

        internal static void ProcessDestroyQueue()
        {
            for (int guard = 0; guard < 32 && s_destroyQueue.Count > 0; guard++)
            {
                Object[] batch = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.m_destroyed || o.m_dying)
            {
                return;
            }
            GameObject go = o as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (o is Transform)
            {
                o.m_destroyQueued = false;
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component c = o as Component;
            if ((object)c != null)
            {
                DestroyComponent(c);
                return;
            }
            o.m_destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            c.m_dying = true;
            Behaviour b = c as Behaviour;
            if ((object)b != null)
            {
                if (b.m_enabledNow)
                {
                    b.m_enabledNow = false;
                    Messages.Call(b, b.m_messages.OnDisable, null);
                }
                MonoBehaviour mb = b as MonoBehaviour;
                if ((object)mb != null)
                {
                    Scheduler.StopAll(mb);
                }
                if (b.m_awoken)
                {
                    Messages.Call(b, b.m_messages.OnDestroy, null);
                }
            }
            if ((object)c.m_gameObject != null)
            {
                c.m_gameObject.m_components.Remove(c);
            }
            c.m_destroyed = true;
            s_dirty = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> nodes = new List<GameObject>();
            CollectTree(go, nodes);
            foreach (GameObject n in nodes)
            {
                n.m_dying = true;
            }
            foreach (GameObject n in nodes)
            {
                foreach (Component c in n.m_components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if ((object)b == null || b.m_destroyed)
                    {
                        continue;
                    }
                    if (b.m_enabledNow)
                    {
                        b.m_enabledNow = false;
                        Messages.Call(b, b.m_messages.OnDisable, null);
                    }
                    MonoBehaviour mb = b as MonoBehaviour;
                    if ((object)mb != null)
                    {
                        Scheduler.StopAll(mb);
                    }
                }
            }
            foreach (GameObject n in nodes)
            {
                foreach (Component c in n.m_components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if ((object)b != null && b.m_awoken && !b.m_destroyed && !b.m_dying)
                    {
                        b.m_dying = true;
                        Messages.Call(b, b.m_messages.OnDestroy, null);
                    }
                }
            }
            Transform t = go.m_transform;
            if ((object)t.m_parent != null)
            {
                t.m_parent.m_children.Remove(t);
                t.m_parent = null;
            }
            nodes.Clear();
            CollectTree(go, nodes);
            foreach (GameObject n in nodes)
            {
                foreach (Component c in n.m_components)
                {
                    c.m_destroyed = true;
                }
                n.m_destroyed = true;
            }
            s_dirty = true;
        }

        internal static void DestroyScene()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && (object)go.m_transform.m_parent == null && !go.m_dontDestroyOnLoad && !go.m_isPrefab)
                {
                    DestroyNow(go);
                }
            }
        }

        internal static void DestroyEverything()
        {
            for (int pass = 0; pass < 4; pass++)
            {
                foreach (GameObject go in s_objects.ToArray())
                {
                    if (!go.m_destroyed && (object)go.m_transform.m_parent == null)
                    {
                        DestroyNow(go);
                    }
                }
                s_objects.RemoveAll(g => g.m_destroyed);
                if (s_objects.Count == 0)
                {
                    break;
                }
            }
            foreach (GameObject go in s_objects)
            {
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
                go.m_destroyed = true;
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_unstarted.Clear();
            s_destroyQueue.Clear();
            s_dirty = false;
        }

        internal static void Compact()
        {
            if (!s_dirty)
            {
                return;
            }
            s_dirty = false;
            s_objects.RemoveAll(g => g.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        #endregion

        #region Find

        internal static List<Object> FindAll(Type type, bool includeInactive, bool firstOnly)
        {
            List<Object> result = new List<Object>();
            bool wantObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject go in s_objects)
            {
                if (go.m_destroyed || go.InPrefab || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (wantObjects)
                {
                    result.Add(go);
                    if (firstOnly)
                    {
                        return result;
                    }
                }
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                        if (firstOnly)
                        {
                            return result;
                        }
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
