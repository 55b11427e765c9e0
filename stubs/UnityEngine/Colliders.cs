// Stand-in for Unity's UnityEngine.Collider family (Box, Sphere, Capsule, Mesh, CharacterController) and PhysicMaterial: shapes held, world bounds computed; nothing collides.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
    }

    public class Collider : Component
    {
        // Every collider made, prefabs' too, for the trigger and ray queries; destroyed ones drop out there.
        internal static readonly System.Collections.Generic.List<Collider> s_all = new System.Collections.Generic.List<Collider>();

        public Collider()
        {
            s_all.Add(this);
        }

        internal override Object CloneShallow()
        {
            Object copy = base.CloneShallow();
            s_all.Add((Collider)copy);
            return copy;
        }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }

        // A disabled collider has empty bounds, as in the engine.
        public Bounds bounds { get { return enabled && (object)transform != null ? WorldBounds() : default(Bounds); } }

        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        // Whether there is a shape to meet (a mesh collider without a mesh has none).
        internal virtual bool HasShape
        {
            get { return true; }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds WorldBounds()
        {
            return HolderMath.WorldBounds(transform, new Bounds(center, size));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, 2f * r, 2f * r));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override Bounds WorldBounds()
        {
            float d = 2f * radius;
            float h = Mathf.Max(height, d);
            Vector3 size = direction == 0 ? new Vector3(h, d, d) : (direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d));
            return HolderMath.WorldBounds(transform, new Bounds(center, size));
        }
    }

    // The walking player's upright capsule; UFPS's controller moves it.
    public class CharacterController : CapsuleCollider
    {
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override Bounds WorldBounds()
        {
            return IsNull(sharedMesh) ? base.WorldBounds() : HolderMath.WorldBounds(transform, sharedMesh.bounds);
        }

        internal override bool HasShape
        {
            get { return !IsNull(sharedMesh); }
        }
    }
}
