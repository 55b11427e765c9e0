/*
 * Scene singleton that creates, recycles, saves and queries ice holes. Create keeps a pool ordered
 * oldest first and, once it holds MaxHoleCount holes, reuses the oldest instead of instantiating a
 * new one. Save and Load turn finished holes into JSON and back, with Load clearing the pool
 * first. HitCheck and FindIcePosition test a candidate spot with physics casts against the tag
 * names below, and HoleView reads the snow prefabs and ice material from here when it wakes.
 */
using Sellaro.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Sellaro.IceFishing
{
    internal class HolesController : Singleton<HolesController>
    {
        [Serializable]
        public enum HitResult
        {
            Occupied,
            Terrain,
            Unoccupied,
        }

        [Serializable]
        public class HitInfo
        {
            public List<Hole> FoundHoles;
            public HitResult Result = HitResult.Unoccupied;
        }

        [Header("Hole")]
        public GameObject HolePrefab;
        [SerializeField]
        private GameObject _HolesParent;
        public Material iceMaterial;

        /// <summary>
        /// These must match the tags set on the scene's hole, terrain and ice colliders.
        /// </summary>
        string _HoleTag = "Hole";
        string _TerrainTag = "Terrain";
        string _IceTag = "Ice";

        List<Hole> _Pool = new List<Hole>();

        [Header("Random snow to draw")]
        [SerializeField]
        private List<GameObject> _DrilledSnowList;

        [Header("Settings")]
        public float MinWaterDepth = 1.0f;
        public float WaterRaiseTime = 0.2f;
        public int MaxHoleCount = 100;

        public string HoleTag
        {
            get { return _HoleTag; }
        }

        public string TerrainTag
        {
            get { return _TerrainTag; }
        }

        public string IceTag
        {
            get { return _IceTag; }
        }

        public string Save()
        {
            var data = new SaveData();

            // Holes still drilling are left out of the save.
            data.holes = _Pool.Select(x => x.Data).Where(x => x.IsFinished).ToList();

            var json = JsonUtility.ToJson( data, true );
            if( string.IsNullOrEmpty( json ) )
            {
                Debug.LogError( "Save data is empty!" );
                return null;
            }

            return json;
        }

        public void Load( string saveJson )
        {
            // Destroy is deferred to the end of the frame, but the pool is cleared at once, so the
            // recreated holes start a fresh pool.
            RemoveAll();
            var data = JsonUtility.FromJson<SaveData>( saveJson );

            for( int i = 0; i < data.holes.Count; ++i )
            {
                Create( data.holes[ i ] );
            }
        }

        public Hole Create( HoleData data )
        {
            Hole hole = null;
            GameObject holeGO = null;

            if( MaxHoleCount >= 0 )
            {
                // Trims a pool that is over the limit, destroying the oldest first. With
                // MaxHoleCount 100 and 100 holes, the next branch instead takes hole 0, moves it
                // to the end and re-Sets it with the new data.
                while( _Pool.Count > MaxHoleCount )
                {
                    Destroy( _Pool.First().gameObject );
                    _Pool.RemoveAt( 0 );
                }

                if( _Pool.Count == MaxHoleCount )
                {
                    hole = _Pool.First();
                    _Pool.RemoveAt( 0 );

                    holeGO = hole.gameObject;
                    _Pool.Add( hole );
                }
                else
                {
                    holeGO = Instantiate( HolePrefab, data.Position, Quaternion.identity );
                    holeGO.transform.parent = this.transform;
                    holeGO.name = "Hole";

                    hole = holeGO.GetComponent<Hole>();
                    _Pool.Add( hole );
                }
            }

            hole.Set( data );

            return hole;
        }

        public void Remove( Hole hole )
        {
            Destroy( hole.gameObject );
            _Pool.Remove( hole );
        }

        public void RemoveAll()
        {
            foreach( var hole in _Pool )
                Destroy( hole.gameObject );

            _Pool.Clear();
        }

        public HitInfo HitCheck( Vector3 position, float radius )
        {
            var hitInfo = new HitInfo();
            hitInfo.Result = HitResult.Unoccupied;

            Vector3 holeStart = position - Vector3.up * HolesController.Instance.MinWaterDepth;
            Vector3 holeEnd = position + Vector3.up * 1;

            // The capsule spans from MinWaterDepth below the point to 1 unit above it, and with no
            // distance given the sweep runs upward without limit.
            var colliders = Physics.CapsuleCastAll( holeStart, holeEnd, radius, Vector3.up );
            var hits = colliders.Where( x => x.collider.CompareTag( _HoleTag ) ).ToList();
            if( hits.Count() > 0 )
            {
                // Holes take priority over terrain. An entry is null where a hole-tagged
                // collider's object has no Hole component, and FoundHoles stays null for other
                // results.
                hitInfo.FoundHoles = hits.Select( x => x.collider.GetComponent<Hole>() ).ToList();
                hitInfo.Result = HitResult.Occupied;
                return hitInfo;
            }

            var terrainHits = colliders.Where( x => x.collider.CompareTag( _TerrainTag ) ).ToList();
            // Anything on the Default or Terrain layer counts as terrain too, even without the
            // tag.
            var defaultLayerHits = colliders.Where( x => x.collider.gameObject.layer == LayerMask.NameToLayer( "Default" ) || x.collider.gameObject.layer == LayerMask.NameToLayer( "Terrain" ) ).ToList();
            if( terrainHits.Count > 0 || defaultLayerHits.Count > 0 )
            {
                hitInfo.Result = HitResult.Terrain;
            }

            return hitInfo;
        }

        public Vector3 FindIcePosition( Vector3 point )
        {
            RaycastHit[] ice;

            // Searches downward first and takes the highest ice hit, so a point above the ice
            // snaps to its top surface. Only if none is found does it look upward, and
            // Vector3.zero comes back when no ice lies directly above or below.
            ice = Physics.RaycastAll( point, Vector3.down ).Where( x => x.collider.CompareTag( _IceTag ) ).ToArray();
            if( ice.Count() != 0 )
            {
                point.y = ice.Max( x => x.point.y );
                return point;
            }

            ice = Physics.RaycastAll(point, Vector3.up).Where(x => x.collider.CompareTag(_IceTag)).ToArray();
            if (ice.Count() != 0)
            {
                point.y = ice.Max(x => x.point.y);
                return point;
            }

            return Vector3.zero;
        }

        public float GetIceThickness( Vector3 point )
        {
            float thickness = Math.Abs( ( Mathf.Sin( ( point.x + point.y + point.x * point.y ) * 0.1f ) + 1 ) * 0.2f + 0.4f );

            thickness = 0.6f;

            Debug.Log("Ice Thickness: " + thickness);
            
            return thickness;
        }

        public GameObject GetRandomSnowPrefab()
        {
            // The integer Range excludes its upper bound, so any index of the list can be picked;
            // the list must not be empty.
            return _DrilledSnowList[UnityEngine.Random.Range(0, _DrilledSnowList.Count)];
        }

        [Serializable]
        class SaveData
        {
            public List<HoleData> holes = new List<HoleData>();
        }
    }
}
