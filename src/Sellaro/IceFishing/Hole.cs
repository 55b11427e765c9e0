/*
 * Drives one ice hole in the scene: Set places and scales it from a HoleData and syncs the
 * HoleView. Drilling then runs StartDrilling, repeated SetProgress calls that deepen the view, and
 * FinishDrilling, whose coroutine raises the water plane from the drilled depth to the surface
 * over HolesController's WaterRaiseTime. Because HoleData is a class, the object passed to Set is
 * shared, so depth and state changes made here are visible to its other holders, such as the
 * controller's Save.
 */
using System.Collections;
using UnityEngine;

namespace Sellaro.IceFishing
{
    public class Hole : MonoBehaviour
    {
        public Transform holeCenter;
        public Collider aroundHoleCollider;
        public HoleData Data
        {
            get { return _Data; }
        }

        public HoleView View
        {
            get { return _View; }
        }

        [SerializeField]
        private HoleView _View;

        [SerializeField]
        private HoleData _Data;

        public float sitDistance = 0.8f;


        /// <summary>
        /// Negative values leave the tube scale that SetDepth applied.
        /// </summary>
        public float finalTubeScale = -1;
        public Vector3 centerDown = Vector3.zero;


        public void Set( HoleData data )
        {
            _Data = data;

            transform.position = Data.Position;
            transform.localScale = new Vector3(Data.Radius * 2, 1, Data.Radius * 2);
            transform.rotation = Quaternion.Euler(0, Data.Rotation, 0);

            _View.SetState( _Data );
        }

        public void SetProgress( float depth, float thickness )
        {
            _Data.Depth = depth;
            View.SetDepth( _Data.Depth );
        }

        public void StartDrilling()
        {
            _View.IcePlane.SetActive( true );
            _View.WaterPlane.SetActive( false );
            _View.DrilledSnow.SetActive( true );
        }

        public void FinishDrilling()
        {
            StartCoroutine( RaiseWaterCoroutine( _Data.Depth, HolesController.Instance.WaterRaiseTime ) );

            if( finalTubeScale >= 0 )
                _View.Tube.transform.localScale = new Vector3( 1, finalTubeScale, 1 );
        }

        private IEnumerator RaiseWaterCoroutine( float depth, float waterRaiseTime )
        {
            _View.SetWaterLevel( depth );

            Destroy( _View.Particles );

            _View.IcePlane.SetActive( false );
            _View.WaterPlane.SetActive( true );

            float timePassed = 0.0f;
            while( timePassed < waterRaiseTime )
            {
                // With depth 0.6 and a time of 0.2, the level is 0.3 after 0.1 s. The explicit
                // zero after the loop covers the last frame, which ends before the ratio reaches
                // 1.
                _View.SetWaterLevel( Mathf.Lerp( depth, 0, timePassed / waterRaiseTime ) );
                timePassed += Time.deltaTime;

                yield return null;
            }

            _View.SetWaterLevel( 0 );

            _Data.State = HoleData.HoleState.Finished;
        }
    }
}
