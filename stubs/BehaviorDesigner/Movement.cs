// Stand-in for Behavior Designer's Movement pack pieces the game derives from: CanSeeObject and the MovementUtility sight test.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    public class CanSeeObject : Conditional
    {
        public LayerMask objectLayerMask;
        public SharedGameObject targetObject = new SharedGameObject();
        public SharedFloat fieldOfViewAngle = 90f;
        public SharedFloat viewDistance = 1000f;
        public SharedVector3 offset = new SharedVector3();
        public SharedVector3 targetOffset = new SharedVector3();
        public LayerMask ignoreLayerMask;
        public SharedGameObject returnedObject = new SharedGameObject();
    }

    public static class MovementUtility
    {
        // The nearest object on objectLayerMask inside the view cone (no physics world headless: nothing overlaps).
        public static GameObject WithinSight(Transform transform, Vector3 positionOffset, float fieldOfViewAngle, float viewDistance, LayerMask objectLayerMask, Vector3 targetOffset, LayerMask ignoreLayerMask)
        {
            GameObject found = null;
            float nearest = float.MaxValue;
            Collider[] hits = Physics.OverlapSphere(transform.position, viewDistance, objectLayerMask);
            if (hits == null)
            {
                return null;
            }
            foreach (Collider hit in hits)
            {
                if (hit == null)
                {
                    continue;
                }
                GameObject seen = WithinSight(transform, positionOffset, fieldOfViewAngle, viewDistance, hit.gameObject, targetOffset, ignoreLayerMask);
                if (seen == null)
                {
                    continue;
                }
                float distance = (seen.transform.position - transform.position).sqrMagnitude;
                if (distance < nearest)
                {
                    nearest = distance;
                    found = seen;
                }
            }
            return found;
        }

        // The target when it is no farther than viewDistance from the eye and within half the view
        // angle of the eye's forward direction.
        public static GameObject WithinSight(Transform transform, Vector3 positionOffset, float fieldOfViewAngle, float viewDistance, GameObject targetObject, Vector3 targetOffset, LayerMask ignoreLayerMask)
        {
            if (targetObject == null)
            {
                return null;
            }
            Vector3 eye = transform.TransformPoint(positionOffset);
            Vector3 direction = targetObject.transform.TransformPoint(targetOffset) - eye;
            if (direction.magnitude > viewDistance)
            {
                return null;
            }
            if (direction.sqrMagnitude > 0f && Vector3.Angle(direction, transform.forward) > fieldOfViewAngle * 0.5f)
            {
                return null;
            }
            return targetObject;
        }
    }
}
