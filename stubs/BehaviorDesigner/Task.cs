// Stand-in for Behavior Designer's task model: Task, Action, Conditional and the Sequence/Selector composites the tree runner executes.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Failure,
        Success,
        Running
    }

    public enum AbortType
    {
        None,
        Self,
        LowerPriority,
        Both
    }

    public abstract class Task
    {
        protected GameObject gameObject;
        protected Transform transform;

        internal bool m_awoken;
        internal bool m_started;

        public Behavior Owner { get; internal set; }

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd()
        {
        }

        public virtual void OnBehaviorComplete()
        {
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual IEnumerable<Task> Children()
        {
            yield break;
        }

        // The SharedVariable fields a task type declares (down to Task), for binding and copying.
        internal static IEnumerable<FieldInfo> SharedFields(System.Type type)
        {
            for (System.Type t = type; t != null && t != typeof(Task); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(SharedVariable).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
                    {
                        yield return field;
                    }
                }
            }
        }

        // A fresh copy with its own shared variables, for a tree copied by Instantiate.
        internal virtual Task Copy()
        {
            Task copy = (Task)MemberwiseClone();
            copy.Owner = null;
            copy.gameObject = null;
            copy.transform = null;
            copy.m_awoken = false;
            copy.m_started = false;
            foreach (FieldInfo field in SharedFields(GetType()))
            {
                SharedVariable value = (SharedVariable)field.GetValue(this);
                if (value != null)
                {
                    field.SetValue(copy, value.Copy());
                }
            }
            return copy;
        }

        internal void Attach(Behavior owner)
        {
            Owner = owner;
            gameObject = owner.gameObject;
            transform = owner.transform;
            foreach (Task child in Children())
            {
                child.Attach(owner);
            }
        }

        internal void Awaken()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                OnAwake();
            }
            foreach (Task child in Children())
            {
                child.Awaken();
            }
        }

        // One tick: OnStart when the task begins, OnUpdate, and OnEnd once it no longer runs.
        internal virtual TaskStatus Execute()
        {
            if (!m_started)
            {
                m_started = true;
                OnStart();
            }
            TaskStatus status = OnUpdate();
            if (status != TaskStatus.Running)
            {
                Stop();
            }
            return status;
        }

        internal virtual void Stop()
        {
            if (m_started)
            {
                m_started = false;
                OnEnd();
            }
        }

        internal void Complete()
        {
            OnBehaviorComplete();
            foreach (Task child in Children())
            {
                child.Complete();
            }
        }
    }

    public class Action : Task
    {
    }

    public class Conditional : Task
    {
    }

    public abstract class ParentTask : Task
    {
        public List<Task> children = new List<Task>();

        internal int m_current;

        internal override IEnumerable<Task> Children()
        {
            foreach (Task child in children)
            {
                if (child != null)
                {
                    yield return child;
                }
            }
        }

        internal override Task Copy()
        {
            ParentTask copy = (ParentTask)base.Copy();
            copy.m_current = 0;
            copy.children = children.ConvertAll(child => child == null ? null : child.Copy());
            return copy;
        }

        internal override void Stop()
        {
            if (m_started && m_current < children.Count)
            {
                children[m_current].Stop();
            }
            base.Stop();
        }
    }

    public abstract class Composite : ParentTask
    {
        public AbortType abortType;

        // Re-checks the conditional tasks that lead this composite (OnUpdate only, as a
        // conditional abort does); true when they would all let it proceed.
        internal bool LeadingConditionalsPass(int upTo)
        {
            for (int i = 0; i < upTo && i < children.Count; i++)
            {
                Conditional conditional = children[i] as Conditional;
                if (conditional == null)
                {
                    break;
                }
                if (conditional.OnUpdate() != TaskStatus.Success)
                {
                    return false;
                }
            }
            return true;
        }

        internal int LeadingConditionalCount()
        {
            int count = 0;
            while (count < children.Count && children[count] is Conditional)
            {
                count++;
            }
            return count;
        }

        // Runs the children in order; stopOn ends the composite with that status.
        internal TaskStatus RunChildren(TaskStatus stopOn, TaskStatus allDone)
        {
            if (!m_started)
            {
                m_started = true;
                m_current = 0;
                OnStart();
            }
            while (m_current < children.Count)
            {
                TaskStatus status = children[m_current].Execute();
                if (status == TaskStatus.Running)
                {
                    return TaskStatus.Running;
                }
                if (status == stopOn)
                {
                    Stop();
                    return stopOn;
                }
                m_current++;
            }
            Stop();
            return allDone;
        }
    }

    public class Sequence : Composite
    {
        internal override TaskStatus Execute()
        {
            // Abort Self: a running sequence fails as soon as a conditional before the running child fails.
            if (m_started && m_current > 0 && (abortType == AbortType.Self || abortType == AbortType.Both))
            {
                int leading = Mathf.Min(LeadingConditionalCount(), m_current);
                if (leading > 0 && !LeadingConditionalsPass(leading))
                {
                    Stop();
                    return TaskStatus.Failure;
                }
            }
            return RunChildren(TaskStatus.Failure, TaskStatus.Success);
        }
    }

    public class Selector : Composite
    {
        internal override TaskStatus Execute()
        {
            // Lower priority abort: a higher-priority sequence whose leading conditionals now pass
            // takes over from the running lower-priority child.
            if (m_started)
            {
                for (int i = 0; i < m_current && i < children.Count; i++)
                {
                    Composite higher = children[i] as Composite;
                    if (higher == null || (higher.abortType != AbortType.LowerPriority && higher.abortType != AbortType.Both))
                    {
                        continue;
                    }
                    int leading = higher.LeadingConditionalCount();
                    if (leading > 0 && higher.LeadingConditionalsPass(leading))
                    {
                        children[m_current].Stop();
                        m_current = i;
                        break;
                    }
                }
            }
            return RunChildren(TaskStatus.Success, TaskStatus.Failure);
        }
    }
}
