// Stand-in for Unity's UnityEngine.Renderer family (MeshRenderer, SkinnedMeshRenderer): material slots with per-renderer instances; draws nothing.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_materials = new Material[0];
        private bool[] m_instanced = new bool[0];

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public Bounds bounds
        {
            get
            {
                Mesh mesh = LocalMesh();
                if ((object)transform == null)
                {
                    return default(Bounds);
                }
                return IsNull(mesh) ? new Bounds(transform.position, Vector3.zero) : HolderMath.WorldBounds(transform, mesh.bounds);
            }
        }

        internal virtual Mesh LocalMesh()
        {
            return null;
        }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set
            {
                EnsureSlot();
                m_materials[0] = value;
                m_instanced[0] = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set
            {
                m_materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_instanced = new bool[m_materials.Length];
            }
        }

        public Material material
        {
            get
            {
                EnsureSlot();
                return Instance(0);
            }
            set
            {
                EnsureSlot();
                m_materials[0] = value;
                m_instanced[0] = true;
            }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_materials.Length; i++)
                {
                    Instance(i);
                }
                return (Material[])m_materials.Clone();
            }
            set
            {
                m_materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_instanced = new bool[m_materials.Length];
                for (int i = 0; i < m_instanced.Length; i++)
                {
                    m_instanced[i] = true;
                }
            }
        }

        private void EnsureSlot()
        {
            if (m_materials.Length == 0)
            {
                m_materials = new Material[1];
                m_instanced = new bool[1];
            }
        }

        // Like the engine: the first read of .material/.materials copies the shared material for this renderer only.
        private Material Instance(int i)
        {
            if (!m_instanced[i])
            {
                Material shared = m_materials[i];
                m_materials[i] = IsNull(shared) ? new Material((Shader)null) : new Material(shared) { name = shared.name + " (Instance)" };
                m_instanced[i] = true;
            }
            return m_materials[i];
        }

        internal override Object CloneShallow()
        {
            Renderer copy = (Renderer)base.CloneShallow();
            copy.m_materials = (Material[])m_materials.Clone();
            copy.m_instanced = new bool[m_materials.Length];
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override Mesh LocalMesh()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            return IsNull(filter) ? null : filter.sharedMesh;
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        internal override Mesh LocalMesh()
        {
            return sharedMesh;
        }
    }

    public class LODGroup : Component
    {
    }

    public sealed class ReflectionProbe : Behaviour
    {
        private static int s_renderId;

        public int RenderProbe()
        {
            // Counts up without rendering anything, unlike Unity, which starts a probe render and
            // returns its id.
            return ++s_renderId;
        }
    }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    internal static class HolderMath
    {
        // The world-space box around a local box carried by a transform: its centre and the
        // three edge vectors mapped to the world (the eight corners' box).
        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            Vector3 c = local.center;
            Vector3 e = local.extents;
            Vector3 center = t.TransformPoint(c);
            Vector3 x = t.TransformPoint(c + new Vector3(e.x, 0f, 0f)) - center;
            Vector3 y = t.TransformPoint(c + new Vector3(0f, e.y, 0f)) - center;
            Vector3 z = t.TransformPoint(c + new Vector3(0f, 0f, e.z)) - center;
            Vector3 extents = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
            return new Bounds(center, extents * 2f);
        }
    }
}
