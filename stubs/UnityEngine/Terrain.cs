// Stand-in for Unity's UnityEngine.Terrain, TerrainData, TerrainCollider and SplatPrototype: terrain settings held; the ground is flat at the terrain's height.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class SplatPrototype
    {
        public Texture2D texture { get; set; }
    }

    public sealed class TerrainData : Object
    {
        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        public int heightmapResolution { get; set; } = 513;
        public SplatPrototype[] splatPrototypes { get; set; } = new SplatPrototype[0];
    }

    // The terrain's ground for rays: its area at the height of the terrain's object.
    public sealed class TerrainCollider : Collider
    {
        internal override Bounds WorldBounds()
        {
            Terrain terrain = GetComponent<Terrain>();
            Vector3 size = (object)terrain != null && (object)terrain.terrainData != null ? terrain.terrainData.size : Vector3.zero;
            Bounds b = new Bounds(transform.position, Vector3.zero);
            b.Encapsulate(transform.position + new Vector3(size.x, 0f, size.z));
            return b;
        }
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
        public bool drawTreesAndFoliage { get; set; } = true;
        public float detailObjectDistance { get; set; } = 80f;
        public float detailObjectDensity { get; set; } = 1f;
        public Terrain leftNeighbor { get; private set; }
        public Terrain topNeighbor { get; private set; }
        public Terrain rightNeighbor { get; private set; }
        public Terrain bottomNeighbor { get; private set; }

        // Every enabled terrain on an active object.
        public static Terrain[] activeTerrains
        {
            get
            {
                List<Terrain> list = new List<Terrain>();
                foreach (Terrain t in FindObjectsOfType<Terrain>())
                {
                    if (t.isActiveAndEnabled)
                    {
                        list.Add(t);
                    }
                }
                return list.ToArray();
            }
        }

        /// <summary>
        /// Flush does nothing in this stub; in Unity it makes pending terrain changes take effect.
        /// </summary>
        public void Flush() { }

        public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom)
        {
            leftNeighbor = left;
            topNeighbor = top;
            rightNeighbor = right;
            bottomNeighbor = bottom;
        }
    }
}
