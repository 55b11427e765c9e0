/*
 * Holds the visual parts of a hole and moves them to show drilling depth and water level. Awake
 * records the initial local heights of the ice and water planes as baselines and adds a random
 * snow prefab from HolesController, so that singleton must already exist in the scene. SetDepth
 * and SetWaterLevel then offset from those baselines, and SetState picks which parts are active
 * for a drilling or finished hole.
 */
using UnityEngine;

namespace Sellaro.IceFishing
{
    public class HoleView : MonoBehaviour
    {
        public GameObject IcePlane; // move down when drilling
        public GameObject WaterPlane; //invisible unless water level is raised
        public GameObject Tube; // scale in Y to make a water tube around the plane
        public GameObject TubeModel;
        public GameObject NormalMask;
        public GameObject UnderwaterMask;
        public GameObject FakeUnderwaterMask;
        public ParticleSystem Particles;

        [HideInInspector]
        public GameObject DrilledSnow;

        [HideInInspector]
        public float IcePlaneDepth;
        [HideInInspector]
        public float WaterPlaneDepth;

        private void Awake()
        {
            IcePlaneDepth = IcePlane.transform.localPosition.y;
            WaterPlaneDepth = WaterPlane.transform.localPosition.y;

            DrilledSnow = Instantiate( HolesController.Instance.GetRandomSnowPrefab() );
            DrilledSnow.transform.SetParent( transform, false );

            if( HolesController.Instance.iceMaterial )
            {
                DrilledSnow.GetComponent<MeshRenderer>().material = HolesController.Instance.iceMaterial;
            }
        }

        public void SetState( HoleData data )
        {
            switch( data.State )
            {
                case HoleData.HoleState.Drilling:
                    IcePlane.SetActive( true );
                    WaterPlane.SetActive( false );
                    DrilledSnow.SetActive( false );

                    SetDepth( data.Depth );
                    break;
                case HoleData.HoleState.Finished:
                    IcePlane.SetActive( false );
                    WaterPlane.SetActive( true );
                    DrilledSnow.SetActive( true );

                    SetDepth( data.Depth );

                    SetWaterLevel( 0 );
                    break;
            }
        }

        public void SetDepth( float depth )
        {
            // Depth 0.5 gives a snow Z scale of 0.4, a tube Y scale of 0.5, the ice plane 0.5
            // below its baseline and the underwater mask at local y -0.5, with the fake mask 0.01
            // under it.
            DrilledSnow.transform.localScale = new Vector3( 1, 1, depth * 0.8f );

            Tube.transform.localScale = new Vector3( 1, depth, 1 );

            IcePlane.transform.localPosition = new Vector3( 0, IcePlaneDepth - depth, 0 );

            UnderwaterMask.transform.localPosition = new Vector3( UnderwaterMask.transform.localPosition.x, -depth, UnderwaterMask.transform.localPosition.z );
            FakeUnderwaterMask.transform.localPosition = UnderwaterMask.transform.localPosition - Vector3.up * 0.01f;
        }

        public void SetWaterLevel( float depth )
        {
            // A level of 0 restores the baseline height and positive values lower the plane, so
            // the finish coroutine lerps from the drilled depth down to 0.
            WaterPlane.transform.localPosition = new Vector3( 0, WaterPlaneDepth - depth, 0 );
        }
    }
}
