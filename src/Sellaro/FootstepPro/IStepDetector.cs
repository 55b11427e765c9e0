/*
 * Base class for extra conditions on a step. Foot ORs in Optional detectors and ANDs Required
 * ones, then sends the combined result to every detector through Callback. RequireComponent
 * guarantees the Foot that OnEnable and OnDisable add and remove this detector from.
 */
namespace Sellaro.FootstepPro
{
    using UnityEngine;

    [UnityEngine.SerializeField]
    [RequireComponent(typeof(Foot))]
    public abstract class IStepDetector : MonoBehaviour
    {
        public CombineType Type
        {
            get
            {
                return _Type;
            }
        }

        [SerializeField]
        protected CombineType _Type;

        /// <summary>
        /// Foot calls this once per frame for each enabled detector while it has a Controller.
        /// </summary>
        public abstract bool Detect(Foot foot);
        public abstract void Callback(bool footPlaced);

        public void OnEnable()
        {
            var foot = GetComponent<Foot>();
            if (!foot.Detectors.Contains(this))
                foot.Detectors.Add(this);
        }

        public void OnDisable()
        {
            var foot = GetComponent<Foot>();
            if (foot.Detectors.Contains(this))
                foot.Detectors.Remove(this);
        }

        public enum CombineType
        {
            Required,
            Optional
        }
    }
}
