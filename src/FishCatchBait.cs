/*
 * Task that runs the base shared-variable assignment on start and then makes the Fish on the same
 * object catch its bait.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks.Movement;
using BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables;

public class FishCatchBait : SetSharedGameObject
{
    public override void OnStart()
    {
        base.OnStart();
        var fish = transform.GetComponent<Fish>();
        fish.CatchBait();
    }
}
