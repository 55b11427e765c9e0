// Stand-in for Unity's UnityEngine.Animator: a parameter store and a one-layer state machine that plays the clips the scene builders give it, as a controller asset would: a bool set true (or Play) starts a state's clip, its events are sent to the GameObject at their times, its curves move the transforms below it, and at its end (a looping clip: when its bool goes false) the animator goes back to "Idle".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;

        public bool IsName(string name)
        {
            return m_Name != null && name != null && (name == m_Name || name.EndsWith("." + m_Name));
        }
    }

    public class Animator : Behaviour
    {
        public const string IdleState = "Idle";

        private static readonly List<Animator> s_playing = new List<Animator>();

        private Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private Dictionary<string, int> m_ints = new Dictionary<string, int>();
        private Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        private Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
        private Dictionary<string, string> m_triggers = new Dictionary<string, string>();
        private HashSet<string> m_loops = new HashSet<string>();
        private string m_state = IdleState;
        private string m_pending;
        private AnimationClip m_clip;
        private float m_clipTime;
        private int m_nextEvent;

        public float speed { get; set; } = 1f;
        public bool isInitialized { get { return true; } }

        /// <summary>The controller asset's part: the state named after the clip plays it, entered
        /// when the bool parameter startBool is set true (or by Play); a looping state plays on
        /// until startBool is set false.</summary>
        public void AddState(AnimationClip clip, string startBool, bool loop = false)
        {
            m_clips[clip.name] = clip;
            if (startBool != null)
            {
                m_triggers[startBool] = clip.name;
            }
            if (loop)
            {
                m_loops.Add(clip.name);
            }
        }

        public void SetBool(string name, bool value)
        {
            bool old = GetBool(name);
            m_bools[name] = value;
            string state;
            if (value != old && m_triggers.TryGetValue(name, out state))
            {
                if (value)
                {
                    Enter(state);
                }
                else if (m_loops.Contains(state) && (m_pending ?? m_state) == state)
                {
                    Enter(IdleState);
                }
            }
        }

        public bool GetBool(string name) { bool b; return m_bools.TryGetValue(name, out b) && b; }
        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public void SetInteger(string name, int value) { m_ints[name] = value; }
        public bool IsInTransition(int layerIndex) { return false; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Enter(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = layerIndex == 0 ? m_state : null };
        }

        // The state is entered at the animator's next evaluation, as a transition would be.
        private void Enter(string state)
        {
            m_pending = state;
            if (!s_playing.Contains(this))
            {
                s_playing.Add(this);
            }
        }

        /// <summary>The engine's animation pass, after the Updates: each playing animator moves its
        /// clip on by the frame's time and sends the events it passes.</summary>
        internal static void UpdateAll(float deltaTime)
        {
            foreach (Animator animator in s_playing.ToArray())
            {
                if (animator.m_destroyed)
                {
                    s_playing.Remove(animator);
                }
                else if (animator.isActiveAndEnabled && !animator.Advance(deltaTime))
                {
                    s_playing.Remove(animator);
                }
            }
        }

        internal static void Reset()
        {
            s_playing.Clear();
        }

        // False once nothing is left to play.
        private bool Advance(float deltaTime)
        {
            if (m_pending != null)
            {
                m_state = m_pending;
                m_pending = null;
                m_clips.TryGetValue(m_state, out m_clip);
                m_clipTime = 0f;
                m_nextEvent = 0;
            }
            else if (m_clip != null)
            {
                m_clipTime += deltaTime * speed;
            }
            if (m_clip == null)
            {
                return false;
            }
            AnimationClip clip = m_clip;
            if (m_loops.Contains(m_state) && clip.length > 0f && m_clipTime >= clip.length)
            {
                m_clipTime %= clip.length;
                m_nextEvent = 0;
            }
            foreach (AnimationClip.Curve curve in clip.curves)
            {
                curve.Apply(transform, m_clipTime);
            }
            while (m_clip == clip && m_pending == null && m_nextEvent < clip.events.Count && clip.events[m_nextEvent].time <= m_clipTime)
            {
                AnimationEvent e = clip.events[m_nextEvent++];
                gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
            }
            if (m_clip == clip && m_pending == null && m_clipTime >= clip.length)
            {
                m_state = IdleState;
                m_clip = null;
            }
            return m_clip != null || m_pending != null;
        }
    }

    // Stand-in for Unity's UnityEngine.AnimationClip: its length, its events in time order and its curves (a transform's localPosition.x/y/z).
    public class AnimationClip : Object
    {
        public float length;
        public readonly List<AnimationEvent> events = new List<AnimationEvent>();
        internal readonly List<Curve> curves = new List<Curve>();

        internal class Curve
        {
            public string path;
            public int axis;
            public AnimationCurve values;

            public void Apply(Transform root, float time)
            {
                Transform target = string.IsNullOrEmpty(path) ? root : root.Find(path);
                if (target != null)
                {
                    Vector3 position = target.localPosition;
                    float value = values.Evaluate(time);
                    target.localPosition = new Vector3(axis == 0 ? value : position.x, axis == 1 ? value : position.y, axis == 2 ? value : position.z);
                }
            }
        }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            int axis = Array.IndexOf(new[] { "localPosition.x", "localPosition.y", "localPosition.z" }, propertyName);
            if (type == typeof(Transform) && axis >= 0)
            {
                curves.Add(new Curve { path = relativePath, axis = axis, values = curve });
            }
        }

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public void AddEvent(AnimationEvent animationEvent)
        {
            int i = events.Count;
            while (i > 0 && events[i - 1].time > animationEvent.time)
            {
                i--;
            }
            events.Insert(i, animationEvent);
        }
    }

    // Stand-in for Unity's UnityEngine.AnimationEvent: the function a clip calls at a time.
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }
}
