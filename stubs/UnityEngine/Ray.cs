// Stand-in for Unity's UnityEngine.Ray: an origin and a normalised direction.
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        /// <summary>
        /// These are internal here, unlike Unity's public origin and direction.
        /// </summary>
        internal Vector3 Origin { get { return m_Origin; } }
        internal Vector3 Direction { get { return m_Direction; } }

        public override string ToString() => "Origin: " + m_Origin + ", Dir: " + m_Direction;
    }
}
