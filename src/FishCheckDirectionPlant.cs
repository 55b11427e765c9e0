/*
 * Action task that claims the target water plant for this fish. OnStart sets the plant's
 * occupyingFish, which FishCanSeePlant checks to keep other fish away, and OnEnd clears it.
 * OnUpdate returns Running on every tick, so the task ends only when the tree stops it.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks.Movement;

public class FishCheckDirectionPlant : BehaviorDesigner.Runtime.Tasks.Action
{
    float nextDirectionChange;
    Fish fish;
    public SharedGameObject target;
    Vector3 selectedPoint;
    [HideInInspector]
    public Transform transform;
    WaterPlant plant;
    public override void OnStart()
    {
        transform = GetComponent<Transform>();
        base.OnStart();
        fish = transform.GetComponent<Fish>();
        nextDirectionChange = 0;
        // The WaterPlant is read from the target itself, not from its parents.
        plant = target.Value.GetComponent<WaterPlant>();
        plant.occupyingFish = fish;
    }

    public override void OnEnd()
    {
        // Clearing the claim lets other fish pass the occupancy test in FishCanSeePlant again.
        plant.occupyingFish = null;
        plant = null;
        base.OnEnd();
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Running;
    }

    private bool IsInTrigger() {
        if(target.Value == null) {
			return false;
		}

        Collider col = target.Value.GetComponent<Collider>();
        if(col) {
            return false;
        }

        return false;
    }

    void SelectRandDirection()
    {
        if(target.Value == null) {
            Debug.Log("no target");
            return;
        }

        Collider col = target.Value.GetComponent<Collider>();
        if(col) {
            //seek
            var desiredVelocity = (selectedPoint - fish.transform.position).normalized;

            fish.targetDirection = desiredVelocity;
        } else {
            Debug.Log("no collider in plant obj");
        }
    }
}
