using System;
using UnityEngine;

namespace PhysicsTools
{
    // The model drawn for each segment in Segment render mode. Without a mesh the segments keep
    // their own cylinder (recorded in defaultMesh/defaultMeshMaterial by each new segment).
    [Serializable]
    public class LinkMesh
    {
        public Mesh mesh;
        public Material meshMaterial;
        // Placement of the model in the segment's space.
        public Vector3 position = Vector3.zero;
        public Vector3 rotation = Vector3.zero;
        public Vector3 scale = Vector3.one;

        [HideInInspector]
        public Mesh defaultMesh;
        [HideInInspector]
        public Material defaultMeshMaterial;
        [HideInInspector]
        public Matrix4x4 defaultTransform = Matrix4x4.identity;

        Mesh placedMesh;

        public Mesh getMesh()
        {
            if (mesh == null)
                return null;

            if (placedMesh == null)
                update();

            return placedMesh;
        }

        // Bakes the placement into a copy of the model that every segment shares.
        public void update()
        {
            if (mesh == null)
            {
                placedMesh = null;
                return;
            }

            Matrix4x4 placement = Matrix4x4.TRS(position, Quaternion.Euler(rotation), scale);
            Vector3[] vertices = mesh.vertices;
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = placement.MultiplyPoint3x4(vertices[i]);
            }

            placedMesh = new Mesh();
            placedMesh.name = mesh.name;
            placedMesh.vertices = vertices;
            placedMesh.triangles = mesh.triangles;
            placedMesh.uv = mesh.uv;
            placedMesh.RecalculateNormals();
        }
    }
}
