// Stand-in for Unity's UnityEngine.Animator: a parameter store and the last played state; no animation is evaluated.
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
        private Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private Dictionary<string, int> m_ints = new Dictionary<string, int>();
        private Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        private Dictionary<int, string> m_states = new Dictionary<int, string>();

        public float speed { get; set; } = 1f;
        public bool isInitialized { get { return true; } }

        public void SetBool(string name, bool value) { m_bools[name] = value; }
        public bool GetBool(string name) { bool b; return m_bools.TryGetValue(name, out b) && b; }
        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public void SetInteger(string name, int value) { m_ints[name] = value; }
        public bool IsInTransition(int layerIndex) { return false; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_states[layer < 0 ? 0 : layer] = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string name;
            m_states.TryGetValue(layerIndex, out name);
            return new AnimatorStateInfo { m_Name = name };
        }
    }
}
