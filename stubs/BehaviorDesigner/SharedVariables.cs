// Stand-in for Behavior Designer's shared variables: named value boxes that a tree and its tasks share.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public string Name { get; set; }

        public abstract object GetValue();

        public abstract void SetValue(object value);

        internal SharedVariable Copy()
        {
            return (SharedVariable)MemberwiseClone();
        }
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        private T m_value;

        public T Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public override object GetValue()
        {
            return m_value;
        }

        public override void SetValue(object value)
        {
            m_value = value == null ? default(T) : (T)value;
        }

        public override string ToString()
        {
            return m_value == null ? "(null)" : m_value.ToString();
        }
    }

    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; }
    }

    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value) { return new SharedBool { Value = value }; }
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
        public static implicit operator SharedVector3(Vector3 value) { return new SharedVector3 { Value = value }; }
    }

    public class SharedGameObject : SharedVariable<GameObject>
    {
        public static implicit operator SharedGameObject(GameObject value) { return new SharedGameObject { Value = value }; }
    }
}
