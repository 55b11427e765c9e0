using UnityEngine;
using System.Collections.Generic;

namespace TerrainStitch
{
    public class TerrainNeighbours : MonoBehaviour
    {
        Terrain[] _terrains;
        /// <summary>
        /// Keys are int arrays, and lookups below build new arrays, so they only match through the
        /// comparer passed in.
        /// </summary>
        Dictionary<int[], Terrain> _terrainDict;
        public Vector2 firstPosition;

        // Loops through the map of terrains and sets neighbours 
        void Start()
        {
            CreateNeighbours();
        }

        public void CreateNeighbours()
        {
            if (_terrainDict == null)
                _terrainDict = new Dictionary<int[], Terrain>(new IntArrayComparer());
            else
                _terrainDict.Clear();

            // Get a list of terrains in this level
            _terrains = Terrain.activeTerrains;

            if (_terrains.Length > 0)
            {
                // This will be the first (might not be left-bottom mostn) piece of the terrain
                firstPosition = new Vector2(_terrains[0].transform.position.x, _terrains[0].transform.position.z);
                // Every tile is treated as having the first tile's size, truncated to whole units.
                int dimensionX = (int)_terrains[0].terrainData.size.x;
                int dimensionZ = (int)_terrains[0].terrainData.size.z;

                // Build a map of x,y coordinates to terrains
                foreach (Terrain terr in _terrains)
                {
                    // Grid cell relative to the first tile, so it may be negative: x 1000 with the
                    // first tile at 0 and size 500 gives 2.
                    int[] xyPos = new int[2] { Mathf.RoundToInt((terr.transform.position.x - firstPosition.x) / dimensionX), Mathf.RoundToInt((terr.transform.position.z - firstPosition.y) / dimensionZ) };
                    // Two terrains rounding to the same cell make Add throw.
                    _terrainDict.Add(xyPos, terr);
                }

                // Loop through the list of terrains setting the left, right, top and bottom terrains
                foreach (KeyValuePair<int[], Terrain> kvp in _terrainDict)
                {
                    int[] thisPos = kvp.Key;
                    Terrain topTerrain = null;
                    Terrain leftTerrain = null;
                    Terrain rightTerrain = null;
                    Terrain bottomTerrain = null;
                    _terrainDict.TryGetValue(new int[2] { thisPos[0], thisPos[1] + 1 }, out topTerrain);
                    _terrainDict.TryGetValue(new int[2] { thisPos[0] - 1, thisPos[1] }, out leftTerrain);
                    _terrainDict.TryGetValue(new int[2] { thisPos[0] + 1, thisPos[1] }, out rightTerrain);
                    _terrainDict.TryGetValue(new int[2] { thisPos[0], thisPos[1] - 1 }, out bottomTerrain);
                    // Edges with no tile in the map stay null.
                    kvp.Value.SetNeighbors(leftTerrain, topTerrain, rightTerrain, bottomTerrain);
                    kvp.Value.Flush(); // Terrain must be flushed to apply so raycast works correctly
                }
            }
        }
    }
}
