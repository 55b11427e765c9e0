// Stand-in for Behavior Designer's Behavior/BehaviorTree: a name->SharedVariable store and a small tree runner ticked each Update.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        // The tree: these tasks run under one root, as a Sequence, or as a Selector when runAsSelector is set.
        public List<Task> tasks = new List<Task>();
        public bool runAsSelector;
        public bool startWhenEnabled = true;
        public bool restartWhenComplete;

        private Dictionary<string, SharedVariable> m_variables = new Dictionary<string, SharedVariable>();
        private Composite m_root;
        private bool m_running;
        private bool m_paused;
        private bool m_bound;

        public SharedVariable GetVariable(string name)
        {
            SharedVariable variable;
            return name != null && m_variables.TryGetValue(name, out variable) ? variable : null;
        }

        // An existing variable of the same kind takes the new value, so tasks bound to it see it;
        // otherwise the variable is stored under the name and the tasks are bound again.
        public void SetVariable(string name, SharedVariable item)
        {
            if (item == null)
            {
                return;
            }
            SharedVariable existing = GetVariable(name);
            if (existing != null && existing.GetType() == item.GetType())
            {
                existing.SetValue(item.GetValue());
                return;
            }
            item.Name = name;
            m_variables[name] = item;
            m_bound = false;
        }

        public void SetVariableValue(string name, object value)
        {
            SharedVariable existing = GetVariable(name);
            if (existing != null)
            {
                existing.SetValue(value);
            }
        }

        public void EnableBehavior()
        {
            if (m_running)
            {
                m_paused = false;
                return;
            }
            BuildRoot();
            m_root.Attach(this);
            Bind(m_root);
            m_bound = true;
            m_root.Awaken();
            m_running = true;
            m_paused = false;
        }

        // Pausing keeps the running tasks where they are; otherwise they end (OnEnd) and the tree starts over when enabled.
        public void DisableBehavior(bool pause = false)
        {
            if (!m_running)
            {
                return;
            }
            if (pause)
            {
                m_paused = true;
                return;
            }
            m_root.Stop();
            m_running = false;
            m_paused = false;
        }

        // A copy made by Instantiate starts with its own tasks and variables, as a freshly loaded tree would.
        private void Awake()
        {
            m_root = null;
            m_running = false;
            m_paused = false;
            m_bound = false;
            Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();
            foreach (KeyValuePair<string, SharedVariable> pair in m_variables)
            {
                variables[pair.Key] = pair.Value.Copy();
            }
            m_variables = variables;
            tasks = tasks == null ? new List<Task>() : tasks.ConvertAll(task => task == null ? null : task.Copy());
        }

        private void Start()
        {
            if (startWhenEnabled)
            {
                EnableBehavior();
            }
        }

        private void Update()
        {
            if (!m_running || m_paused)
            {
                return;
            }
            if (!m_bound)
            {
                Bind(m_root);
                m_bound = true;
            }
            TaskStatus status = m_root.Execute();
            if (status != TaskStatus.Running)
            {
                m_root.Complete();
                if (!restartWhenComplete)
                {
                    m_running = false;
                }
            }
        }

        private void BuildRoot()
        {
            Composite root = runAsSelector ? (Composite)new Selector() : new Sequence();
            root.children = tasks;
            m_root = root;
        }

        // Shared fields of a task that carry a name use the tree's variable of that name (or give it one).
        private void Bind(Task task)
        {
            foreach (FieldInfo field in Task.SharedFields(task.GetType()))
            {
                SharedVariable value = (SharedVariable)field.GetValue(task);
                if (value == null)
                {
                    value = (SharedVariable)System.Activator.CreateInstance(field.FieldType);
                    field.SetValue(task, value);
                }
                if (string.IsNullOrEmpty(value.Name))
                {
                    continue;
                }
                SharedVariable shared = GetVariable(value.Name);
                if (shared == null)
                {
                    m_variables[value.Name] = value;
                }
                else if (field.FieldType.IsInstanceOfType(shared))
                {
                    field.SetValue(task, shared);
                }
            }
            foreach (Task child in task.Children())
            {
                Bind(child);
            }
        }
    }

    public class BehaviorTree : Behavior
    {
    }
}
