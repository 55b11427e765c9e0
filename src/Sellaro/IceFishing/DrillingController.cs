/*
 * Coordinates player drilling: it checks the drill point against HolesController, then steps the
 * Auger's Drill coroutine itself so each step's depth can grow a hole. StartDrilling refuses when
 * there is no auger or the spot is not Unoccupied. Otherwise Drilling stays true until the auger
 * has been raised, after which fishingPlayer switches to ICE_FISHING. currentHole holds the hole
 * just made.
 */
using System.Collections;
using System.Collections.Generic;
using Sellaro.Utils;
using UnityEngine;

namespace Sellaro.IceFishing
{
    [RequireComponent(typeof(vp_FPController))]
    public class DrillingController : MonoBehaviour
    {
        public bool Drilling { get; private set; }

        private vp_FPController _Controller;

        public Auger Auger;
        public Transform DrillPoint;

		[HideInInspector]
		public FishingPlayer fishingPlayer;

		[HideInInspector]
		public Hole currentHole;

		[HideInInspector]
		public bool placeChosen;

        private void Awake()
        {
            _Controller = GetComponent<vp_FPController>();
        }

        public bool StartDrilling()
        {
			if (Auger == null)
            {
                return false;
            }

            var hitInfo = HolesController.Instance.HitCheck(DrillPoint.position, Auger.Radius);

            if (hitInfo.Result != HolesController.HitResult.Unoccupied)
            {
                return false;
            }

            Drilling = true;
            StartCoroutine(Drill(DrillPoint.position));
            return true;
        }

		/// <summary>
		/// Same test as StartDrilling without starting anything; Terrain and Occupied both give
		/// false.
		/// </summary>
		public bool CanIDrill()
		{
			HolesController.HitInfo hit = HolesController.Instance.HitCheck(DrillPoint.position, Auger.Radius);

			return hit.Result == HolesController.HitResult.Unoccupied;
		}

		public bool HoleFound()
		{
			// Returns false when HolesController or the auger is missing; a Terrain result also
			// gives false.
			if (HolesController.Instance && Auger)
			{
				return HolesController.Instance.HitCheck(DrillPoint.position, Auger.Radius).Result == HolesController.HitResult.Occupied;
			}

			return false;
		}

		public void ShowDriller(bool show)
		{
			if (show)
			{
				Auger.Position(DrillPoint.position);
				StartCoroutine(Auger.Lower());

				Auger.FadeDriller(false);
			}
			else
			{
				Auger.FadeDriller(false);
				Auger.gameObject.SetActive(false);
			}
		}


        private IEnumerator Drill(Vector3 point)
        {
			Hole newHole = null;
			
			float iceThickness = HolesController.Instance.GetIceThickness(point);
			_Controller.SetState("Stop", true);

			Auger.Position(point);

            var holeData = new HoleData();
            holeData.Position = HolesController.Instance.FindIcePosition(point);
            holeData.Radius = Auger.Radius;
            holeData.Depth = 0;
            // Each hole gets a random yaw between 0 and 360 degrees.
            holeData.Rotation = Random.Range(0f, 360f);

            var drillCoroutine = Auger.Drill(iceThickness);

            // Stepping the enumerator here, rather than starting it as a coroutine, lets this loop
            // read Auger.Depth after every step and pass on what each step yields.
            while (drillCoroutine.MoveNext())
            {

				// Auger.Drill records depth at the start of each step, so the first step reports 0
				// and the hole appears on a later one.
				if (Auger.Depth > 0)
				{
					if (newHole == null)
					{
						newHole = HolesController.Instance.Create(holeData);
						Auger.SetParticles(newHole.View.Particles);
						newHole.StartDrilling();
					}

					newHole.SetProgress(Auger.Depth, iceThickness);
				}

                yield return drillCoroutine.Current;
            }

			// Covers a drill that ends in one step: depth reads 0 during that step, the loop exits
			// once the increment passes the thickness, and Depth then equals the thickness with no
			// hole made yet.
			if (newHole == null && Auger.Depth > 0)
			{
				newHole = HolesController.Instance.Create(holeData);
				newHole.StartDrilling();
				newHole.SetProgress(Auger.Depth, iceThickness);
			}

			Auger.SetParticles(null);

			// Relies on a hole having been made; a thickness of zero or less leaves no hole.
			newHole.FinishDrilling();

			currentHole = newHole;

			// centerDown is the hole center lowered by the hole's recorded depth.
			currentHole.centerDown = new Vector3(
				currentHole.holeCenter.position.x,
				currentHole.holeCenter.position.y - currentHole.Data.Depth,
				currentHole.holeCenter.position.z);

			// Drilling is cleared only after Raise has finished and hidden the auger.
			yield return StartCoroutine(Auger.Raise());

            Drilling = false;

			fishingPlayer.ChangeState(FishingPlayer.PlayerState.ICE_FISHING);
		}
    }
}
