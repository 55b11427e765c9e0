/*
 * Detects when a foot passes down through a plane attached to its controller and then hands the
 * nearest tagged surface below the foot to the controller. Each frame, Update combines the trigger
 * test with the Optional and Required step detectors. It places at most once per pass through the
 * plane: FootState.Over must be re-armed by the foot rising above the plane again. Place raycasts
 * down along Controller.Up, keeps hits on colliders whose Surface has a Type, and passes the
 * closest hit with a FootInfo to Controller.Callback.
 */
namespace Sellaro.FootstepPro
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    [AddComponentMenu("FootprintSystem/Foot")]
    public class Foot : MonoBehaviour
    {


        public FootstepDataType Type
        {
            get
            {
                return _Type;
            }

            set
            {
                _Type = value;
            }
        }

        public List<FootTrigger> Triggers
        {
            get
            {
                return _Triggers;
            }
        }

        /// <summary>
        /// Offset of the trigger plane from the controller's position, measured along
        /// Controller.Up.
        /// </summary>
        public float TriggerHeight
        {
            get
            {
                return _TriggerHeight;
            }

            set
            {
                _TriggerHeight = value;
            }
        }

        /// <summary>
        /// Returns the live list; IStepDetector.OnEnable and OnDisable add to and remove from it
        /// directly.
        /// </summary>
        public List<IStepDetector> Detectors
        {
            get
            {
                return _Detectors;
            }
        }

        [SerializeField]
        [Header("Foot type")]
        private FootstepDataType _Type;

        [SerializeField]
        [Header("Settings")]
        private float _TriggerHeight;

        [SerializeField]
        private List<FootTrigger> _Triggers = new List<FootTrigger>();

        [SerializeField]
        private List<IStepDetector> _Detectors;

        private List<IStepDetector> _OrDetectors = new List<IStepDetector>();
        private List<IStepDetector> _AndDetectors = new List<IStepDetector>();

        /// <summary>
        /// Over is the armed flag. Update clears it when a step is placed and sets it again once
        /// any trigger is above the plane.
        /// </summary>
        private FootState _FootState = new FootState();

        [Header("Controller")]
        public IFootstepController Controller;
        public Vector3 EulerRotation;

        private void Awake()
        {
            // Nulls are removed first so that IsTriggered never dereferences a missing trigger.
            ValidateTriggers();
            _FootState.Under = true;
            _FootState.Over = false;
            // The Optional and Required lists are split only here, while Detectors can still
            // change later through IStepDetector.OnEnable and OnDisable.
            _Detectors = GetComponents<IStepDetector>().ToList();
            _OrDetectors = _Detectors.Where(x => x.Type == IStepDetector.CombineType.Optional).ToList();
            _AndDetectors = _Detectors.Where(x => x.Type == IStepDetector.CombineType.Required).ToList();
        }

        private void Update()
        {
            if (Controller == null) return;

            var give = CheckStep();

            // Example: the triggers go below the plane while Over is true, so a step is placed and
            // Over becomes false. Frames that stay below do not place again until a trigger rises
            // and the next line re-arms Over.
            if (give && (_FootState.Over))
            {
                _FootState.Over = false;

                Place();
            }

            // IsTriggered runs a second time here, after CheckStep, so re-arming uses the current
            // trigger positions.
            if (!IsTriggered())
                _FootState.Over = true;
        }

        private void Reset()
        {

        }

        private void OnDrawGizmos()
        {
            if (Controller == null) return;
            var up = Controller.Up;
            var planePosition = GetTriggerPlanePosition();

            Gizmos.matrix = Matrix4x4.TRS(planePosition, Controller.transform.rotation, Vector3.one);
            // The plane square is drawn at alpha 0.1 while armed and at 0.6 after a step until it
            // is re-armed, tinted magenta.
            Gizmos.color = new Color(1, 1, 1, .1f + (_FootState.Over ? 0 : .5f)) * Color.magenta;
            Gizmos.DrawCube(new Vector3(0, 0, 0), new Vector3(.3f, 0.001f, .3f));


        }

        /// <summary>
        /// Places a footstep
        /// </summary>
        public void Place()
        {
            if (Controller == null) return;
            var footInfo = new FootInfo();
            footInfo.Position = transform.position;
            footInfo.Rotation = transform.rotation;
            footInfo.Data = Type;

            // The ray starts one Up unit above the foot, so hit distances include that extra unit.
            // MaximumDistanceToGround relies on the same offset.
            var raycastHits = Physics.RaycastAll(transform.position + Controller.Up, -Controller.Up).ToList();
            if (raycastHits.Count == 0) return;

            // Hits on colliders without a Surface, or with a Surface whose Type is null, are
            // ignored; if nothing remains, no callback is made.
            var raycastHit = raycastHits.Where(x => { var surface = x.collider.GetComponent<Surface>(); return surface != null && surface.Type != null; }).ToList();
            if (raycastHit.Count == 0) return;

            var closestSurface = raycastHit.OrderBy(x => x.distance).ToArray();

            Controller.Callback(closestSurface[0], footInfo);
        }

        /// <summary>
        /// Resets the rotation of the foot to the given rotation
        /// </summary>
        /// <param name="euler"></param>
        public void ResetRotation(Vector3 euler)
        {
            EulerRotation = euler;
            transform.rotation = Quaternion.Euler(EulerRotation);
            foreach (var trigger in _Triggers)
            {
                // The triggers are set back to world identity rotation after the foot turns,
                // rather than following it.
                trigger.transform.rotation = Quaternion.identity;
            }
        }

        /// <summary>
        /// Removes null values from Triggers list
        /// </summary>
        public void ValidateTriggers()
        {
            // The nulls are gathered into a separate list first, because removing from _Triggers
            // while enumerating it would throw.
            _Triggers.Where(x => x == null).ToList().ForEach(x => _Triggers.Remove(x));
        }

        /// <summary>
        /// Check if all triggers are met
        /// </summary>
        /// <returns></returns>
        private bool CheckStep()
        {
            // The result starts as the all-triggers test. Each enabled Optional detector can turn
            // it true, and each enabled Required detector can then turn it false.
            var retValue = IsTriggered();

            foreach (var detector in _OrDetectors)
            {
                if (!detector.enabled) continue;
                retValue |= detector.Detect(this);
            }

            foreach (var detector in _AndDetectors)
            {
                if (!detector.enabled) continue;
                retValue &= detector.Detect(this);
            }

            // Every listed detector is told the combined result, including disabled ones and ones
            // left out of the split lists.
            foreach (var detector in _Detectors)
            {
                detector.Callback(retValue);
            }

            return retValue;
        }

        /// <summary>
        /// Checks if the foot has passed through the trigger
        /// </summary>
        /// <returns></returns>
        private bool IsTriggered()
        {
            foreach (var trigger in _Triggers)
            {
                // The trigger counts as below the plane when the direction from the plane point to
                // the trigger points along -Up, which gives a positive dot product. A trigger
                // lying exactly on the plane point normalizes to zero and counts as not triggered.
                var dir = (trigger.transform.position - GetTriggerPlanePosition()).normalized;
                var dot = Vector3.Dot(dir, -Controller.Up.normalized);
                if (dot > 0)
                {
                    trigger.IsTriggered = true;
                }
                else
                {
                    trigger.IsTriggered = false;
                }
            }

            // The test passes only when every trigger is below the plane. With no triggers, it
            // returns true.
            foreach (var trigger in _Triggers)
                if (!trigger.IsTriggered)
                    return false;

            return true;

        }

        /// <summary>
        /// Returns the position of the footstep trigger
        /// </summary>
        /// <returns></returns>
        private Vector3 GetTriggerPlanePosition()
        {
            if (Controller == null) return Vector3.zero;
            // The arguments make the offset -Up times -TriggerHeight, so the plane sits
            // TriggerHeight above the controller's height, along Up.
            return CalculateTriggerPosition(transform.position, -Controller.Up, Controller.transform.position, -_TriggerHeight);
        }

        private class FootState
        {
            public bool Over;
            public bool Under;
        }

        /// <summary>
        /// Returns the position of the footstep trigger
        /// </summary>
        /// <returns></returns>
        private Vector3 CalculateTriggerPosition(Vector3 footPosition, Vector3 bodyNormal, Vector3 bodyPosition, float triggerDistance)
        {
            Vector3 vA = footPosition;
            Vector3 vB = footPosition + bodyNormal;
            Vector3 vP = bodyPosition;

            Vector3 vAP = vP - vA;
            Vector3 vAB = vB - vA;

            // Projects the body position onto the line through the foot along bodyNormal. Example:
            // foot (2,0.5,3), body at the origin, normal (0,-1,0) gives vC (2,0,3). A
            // triggerDistance of -0.1 then yields (2,0.1,3).
            Vector3 vC = vA + Vector3.Dot(vAP, vAB) / Vector3.Dot(vAB, vAB) * vAB;

            Vector3 vTriggerPosition = vC + bodyNormal * triggerDistance;
            return vTriggerPosition;

        }

    }
}
