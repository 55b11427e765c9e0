// Stand-in for Unity's UnityEngine.Mesh: vertex/index arrays with real bounds and normal recalculation; never drawn.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0];
        private Vector3[] m_normals = new Vector3[0];
        private Vector4[] m_tangents = new Vector4[0];
        private Vector2[] m_uv = new Vector2[0];
        private int[] m_triangles = new int[0];

        public Mesh()
        {
        }

        internal Mesh(Mesh source)
        {
            m_name = source.m_name;
            m_vertices = (Vector3[])source.m_vertices.Clone();
            m_normals = (Vector3[])source.m_normals.Clone();
            m_tangents = (Vector4[])source.m_tangents.Clone();
            m_uv = (Vector2[])source.m_uv.Clone();
            m_triangles = (int[])source.m_triangles.Clone();
            bounds = source.bounds;
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_vertices.Clone(); }
            set
            {
                m_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
                RecalculateBounds();
            }
        }

        public Vector4[] tangents { get { return (Vector4[])m_tangents.Clone(); } set { m_tangents = value != null ? (Vector4[])value.Clone() : new Vector4[0]; } }
        public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
        /// <summary>
        /// Any indices are stored here, unlike Unity, which rejects triangles that point past the
        /// vertex array.
        /// </summary>
        public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = value != null ? (int[])value.Clone() : new int[0]; } }
        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0)
            {
                bounds = default(Bounds);
                return;
            }
            Vector3 min = m_vertices[0];
            Vector3 max = m_vertices[0];
            for (int i = 1; i < m_vertices.Length; i++)
            {
                min = Vector3.Min(min, m_vertices[i]);
                max = Vector3.Max(max, m_vertices[i]);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_vertices.Length];
            for (int t = 0; t + 2 < m_triangles.Length; t += 3)
            {
                int a = m_triangles[t], b = m_triangles[t + 1], c = m_triangles[t + 2];
                if (a < 0 || b < 0 || c < 0 || a >= n.Length || b >= n.Length || c >= n.Length)
                {
                    continue;
                }
                Vector3 face = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = n[i].normalized;
            }
            m_normals = n;
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_mesh;
        private bool m_ownMesh;

        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; m_ownMesh = false; } }

        public Mesh mesh
        {
            get
            {
                if (!m_ownMesh)
                {
                    m_mesh = IsNull(m_mesh) ? new Mesh() : new Mesh(m_mesh) { name = m_mesh.name + " Instance" };
                    m_ownMesh = true;
                }
                return m_mesh;
            }
            set
            {
                m_mesh = value;
                m_ownMesh = true;
            }
        }

        internal override Object CloneShallow()
        {
            MeshFilter copy = (MeshFilter)base.CloneShallow();
            copy.m_ownMesh = false;
            return copy;
        }
    }
}
