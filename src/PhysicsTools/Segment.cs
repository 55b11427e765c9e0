/*
 * Builds a single rope link as a Unity cylinder primitive with a rigidbody, taking its size,
 * damping and mass from segment properties and its material, collider, mesh and visibility
 * settings from the owning Rope. The constructor also registers the created object in the rope's
 * component list and records the primitive's default mesh on the rope's link mesh before swapping
 * in any custom mesh. BoneSegment extends this by linking the segment to an existing bone object
 * and storing their relative transform at creation.
 */
using UnityEngine;

namespace PhysicsTools {

    public class Segment
    {
        public GameObject seg;
        public Rigidbody body;
        public Joint prev;
        public Joint next;

        public CapsuleCollider capsuleCollider;
        public MeshFilter meshFilter;
        public MeshRenderer meshRenderer;

        public UltimateWater.WaterInteractive waterInteractive;

        public Segment(string name, float len, Vector3 pos, Quaternion q, SegmentPropertiesBase segProperties, Rope r)
        {
            // The cast requires SegmentPropertiesCylinder; passing box properties throws
            // InvalidCastException here.
            var segProp = (SegmentPropertiesCylinder)segProperties;
            var rad = segProp.radius;

            seg = GameObject.CreatePrimitive(PrimitiveType.Cylinder);

            capsuleCollider = seg.GetComponent<CapsuleCollider>();
            meshFilter = seg.GetComponent<MeshFilter>();
            meshRenderer = seg.GetComponent<MeshRenderer>();

            body = seg.AddComponent<Rigidbody>();

            capsuleCollider.sharedMaterial = r.ropeMaterial;
            capsuleCollider.enabled = r.useColliders;

            r.lstComponentsCreated.Add(seg);

            seg.hideFlags = (r.HideChildren ? HideFlags.HideInHierarchy : HideFlags.None);

            meshRenderer.enabled = true;
            // The primitive's own mesh, material and identity transform are stored as the
            // link-mesh defaults before any override, so getMesh can fall back to them.
            r.linkMesh.defaultMesh = meshFilter.sharedMesh;
            r.linkMesh.defaultMeshMaterial = meshRenderer.sharedMaterial;
            r.linkMesh.defaultTransform = Matrix4x4.identity;

            if (r.linkMesh.getMesh() != null)
            {
                meshFilter.sharedMesh = r.linkMesh.getMesh();
                meshRenderer.sharedMaterial = r.linkMesh.meshMaterial;
            }

            seg.name = name;
            // Unity's cylinder primitive is 2 units tall and 1 unit across, so radius 0.1 and len
            // 1 give scale (0.2, 0.5, 0.2): 0.2 wide and 1 tall.
            seg.transform.localScale = new Vector3(rad * 2f, len / 2f, rad * 2f);
            seg.transform.localPosition = pos;
            seg.transform.localRotation = q;
            body.maxAngularVelocity = 1;
            body.angularDrag = segProp.angularDamping;
            body.drag = segProp.linearDamping;
            // Mass comes from the properties' length, not the len argument; defaults give 10 * 1 =
            // 10.
            body.mass = segProp.massPerUnitLength * segProp.length;
            body.solverIterations = segProp.solverCount;
            body.isKinematic = r.kinematic;
        }
    }

    internal class BoneSegment : Segment
    {
        public GameObject bone;
        public Matrix4x4 initTransform;
        
        public BoneSegment(string name, float len, Vector3 pos, Quaternion q, SegmentPropertiesBase segProperties, Rope r, GameObject b) : base(name, len, pos, q, segProperties, r)
        {
            bone = b;
            // Bone pose expressed in the segment's local space, captured once when the segment is
            // created.
            initTransform = seg.transform.worldToLocalMatrix * bone.transform.localToWorldMatrix;
        }
    }
}
