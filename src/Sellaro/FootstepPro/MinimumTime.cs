/*
 * A step detector that passes once at least MinTime has built up since the last combined step
 * result.
 */
namespace Sellaro.FootstepPro
{
    using UnityEngine;

    [AddComponentMenu("FootprintSystem/Detectors/MinimumTime")]
    public class MinimumTime : IStepDetector
    {
        [SerializeField]
        private float MinTime;
        private float _Time;

        public override bool Detect(Foot foot)
        {

            // The time builds up only when Foot calls Detect, which happens each frame while the
            // detector is enabled.
            _Time += Time.deltaTime;

            return _Time > MinTime;
        }

        public override void Callback(bool footPlaced)
        {
            // footPlaced is the combined check, which is true on every frame it passes even when
            // Update does not place, so the timer keeps resetting while the foot stays down.
            if (footPlaced)
            {
                _Time = 0;
            }
        }

        private void Reset()
        {
            _Type = CombineType.Required;
        }
    }
}
