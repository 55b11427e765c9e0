using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Base of the fish movement tasks: the fish this tree runs on, the point to move to (the target
/// object, or the target position when there is none) and how fast the fish may turn.
/// </summary>
public abstract class FishMove : Action
{
    public SharedGameObject target;
    public SharedVector3 targetPosition;
    public SharedFloat turnRate = 2f;

    protected Fish fish;

    public override void OnStart()
    {
        fish = gameObject.GetComponent<Fish>();
    }

    protected Vector3 Target()
    {
        if (target != null && target.Value)
        {
            return target.Value.transform.position;
        }
        return targetPosition != null ? targetPosition.Value : Vector3.zero;
    }
}
