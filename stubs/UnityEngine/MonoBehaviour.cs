// Stand-in for Unity's UnityEngine.MonoBehaviour: coroutines run on the frame clock; messages are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> m_coroutines;

        internal override Object CloneShallow()
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneShallow();
            copy.m_coroutines = null;
            return copy;
        }

        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scheduler.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_owner, this))
            {
                Scheduler.Stop(routine);
            }
        }

        public void StopAllCoroutines()
        {
            Scheduler.StopAll(this);
        }

        #endregion
    }

    public class ScriptableObject : Object
    {
    }

    // The Unity messages of one behaviour type, found by name (also private, protected and inherited).
    internal sealed class Messages
    {
        private static readonly Dictionary<Type, Messages> s_cache = new Dictionary<Type, Messages>();

        public MethodInfo Awake;
        public MethodInfo OnEnable;
        public MethodInfo Start;
        public MethodInfo Update;
        public MethodInfo LateUpdate;
        public MethodInfo FixedUpdate;
        public MethodInfo OnDisable;
        public MethodInfo OnDestroy;
        public MethodInfo OnApplicationQuit;
        public MethodInfo OnApplicationPause;
        public MethodInfo OnApplicationFocus;
        public MethodInfo OnTriggerEnter;
        public MethodInfo OnTriggerStay;
        public MethodInfo OnTriggerExit;

        internal static Messages For(Type type)
        {
            Messages m;
            if (s_cache.TryGetValue(type, out m))
            {
                return m;
            }
            m = new Messages();
            m.Awake = Find(type, "Awake", 0);
            m.OnEnable = Find(type, "OnEnable", 0);
            m.Start = Find(type, "Start", 0);
            m.Update = Find(type, "Update", 0);
            m.LateUpdate = Find(type, "LateUpdate", 0);
            m.FixedUpdate = Find(type, "FixedUpdate", 0);
            m.OnDisable = Find(type, "OnDisable", 0);
            m.OnDestroy = Find(type, "OnDestroy", 0);
            m.OnApplicationQuit = Find(type, "OnApplicationQuit", 0);
            m.OnApplicationPause = Find(type, "OnApplicationPause", 1);
            m.OnApplicationFocus = Find(type, "OnApplicationFocus", 1);
            m.OnTriggerEnter = Find(type, "OnTriggerEnter", 1);
            m.OnTriggerStay = Find(type, "OnTriggerStay", 1);
            m.OnTriggerExit = Find(type, "OnTriggerExit", 1);
            s_cache[type] = m;
            return m;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && !m.IsAbstract && m.GetParameters().Length == parameterCount)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // The method SendMessage would call: no parameter, or one that accepts the value.
        internal static MethodInfo FindForSend(Type type, string name, object value)
        {
            MethodInfo zero = null;
            MethodInfo one = null;
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.IsAbstract)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && zero == null)
                    {
                        zero = m;
                    }
                    else if (ps.Length == 1 && one == null && (value == null || ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        one = m;
                    }
                }
            }
            return value != null ? (one ?? zero) : (zero ?? one);
        }

        internal static object[] ArgsFor(MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0)
            {
                return null;
            }
            if (value == null && ps[0].ParameterType.IsValueType)
            {
                value = Activator.CreateInstance(ps[0].ParameterType);
            }
            return new object[] { value };
        }

        // Calls a message; an exception is logged, as the engine does, and the frame goes on.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target as Object);
                return null;
            }
        }
    }

    // Runs coroutines for every MonoBehaviour.
    internal static class Scheduler
    {
        internal const int NextFrame = 0;
        internal const int Seconds = 1;
        internal const int EndOfFrame = 2;
        internal const int Routine = 3;

        internal const int PhaseNormal = 0;
        internal const int PhaseEndOfFrame = 1;

        private static readonly List<Coroutine> s_running = new List<Coroutine>();
        private static int s_tick;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.m_destroyed || (object)owner.m_gameObject == null || !owner.m_gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_root = routine;
            co.m_stack.Push(routine);
            s_running.Add(co);
            if (owner.m_coroutines == null)
            {
                owner.m_coroutines = new List<Coroutine>();
            }
            owner.m_coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_owner);
                    Stop(co);
                    return;
                }
                if (co.m_done)
                {
                    return;
                }
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0)
                    {
                        Stop(co);
                        ResumeWaiters(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    co.m_stack.Push((IEnumerator)y);
                    continue;
                }
                co.m_setFrame = Time.frameCount;
                co.m_setTick = s_tick;
                co.m_waitFor = y;
                if (y is WaitForSeconds)
                {
                    co.m_kind = Seconds;
                    co.m_resumeAt = Time.time + ((WaitForSeconds)y).m_seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.m_kind = EndOfFrame;
                }
                else if (y is Coroutine)
                {
                    co.m_kind = Routine;
                }
                else
                {
                    // Every other yielded value, WaitForFixedUpdate included, resumes in the next
                    // normal phase. Unity resumes WaitForFixedUpdate after the physics step
                    // instead.
                    co.m_kind = NextFrame;
                }
                return;
            }
        }

        // A coroutine that yielded this one goes on as soon as it ends, in the same frame.
        private static void ResumeWaiters(Coroutine finished)
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (!co.m_done && co.m_kind == Routine && ReferenceEquals(co.m_waitFor, finished) && co.m_setFrame < Time.frameCount)
                {
                    co.m_waitFor = null;
                    Step(co);
                }
            }
        }

        internal static void Stop(Coroutine co)
        {
            if (co.m_done)
            {
                return;
            }
            co.m_done = true;
            co.m_stack.Clear();
            if (co.m_owner.m_coroutines != null)
            {
                co.m_owner.m_coroutines.Remove(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (owner.m_coroutines == null || owner.m_coroutines.Count == 0)
            {
                return;
            }
            foreach (Coroutine co in owner.m_coroutines.ToArray())
            {
                Stop(co);
            }
        }

        internal static void RunPhase(int phase)
        {
            s_tick++;
            if (s_running.Count == 0)
            {
                return;
            }
            int frame = Time.frameCount;
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.m_done)
                {
                    continue;
                }
                MonoBehaviour owner = co.m_owner;
                if (owner.m_destroyed || !owner.m_gameObject.IsLive)
                {
                    Stop(co);
                    continue;
                }
                bool ready;
                switch (co.m_kind)
                {
                    case NextFrame:
                        ready = phase == PhaseNormal && frame > co.m_setFrame;
                        break;
                    case Seconds:
                        ready = phase == PhaseNormal && frame > co.m_setFrame && Time.time >= co.m_resumeAt;
                        break;
                    case EndOfFrame:
                        ready = phase == PhaseEndOfFrame && co.m_setTick < s_tick;
                        break;
                    case Routine:
                        ready = phase == PhaseNormal && ((Coroutine)co.m_waitFor).m_done;
                        break;
                    default:
                        ready = phase == PhaseNormal;
                        break;
                }
                if (ready)
                {
                    co.m_waitFor = null;
                    Step(co);
                }
            }
            s_running.RemoveAll(c => c.m_done);
        }

        internal static void Reset()
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                Stop(co);
            }
            s_running.Clear();
        }
    }
}
