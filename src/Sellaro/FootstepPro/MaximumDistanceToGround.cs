/*
 * A step detector that passes only when the nearest tagged surface under the foot is within
 * MaxDistance. It uses the same downward raycast as Foot.Place.
 */
namespace Sellaro.FootstepPro
{
    using System.Linq;
    using UnityEngine;

    [AddComponentMenu("FootprintSystem/Detectors/MaximumDistanceToGround")]
    public class MaximumDistanceToGround : IStepDetector
    {
        [SerializeField]
        private float MaxDistance;

        public override bool Detect(Foot foot)
        {

            var raycastHits = Physics.RaycastAll(foot.transform.position + foot.Controller.Up,
                -foot.Controller.Up).ToList();
            if (raycastHits.Count == 0) return false;

            var raycastHit = raycastHits.Where(x => { var surface = x.collider.GetComponent<Surface>(); return surface != null && surface.Type != null; }).ToList();
            if (raycastHit.Count == 0) return false;

            var closestSurface = raycastHit.OrderBy(x => x.distance).ToArray();
            // The ray starts one unit above the foot, so 1 is subtracted. Example: a hit distance
            // of 1.05 gives 0.05, which passes a MaxDistance of 0.1.
            return closestSurface[0].distance - 1 < MaxDistance;
        }

        public override void Callback(bool footPlaced)
        {

        }

        private void Reset()
        {
            // Defaults to Required, so it can veto a step but not cause one by itself.
            _Type = CombineType.Required;
        }
    }
}
