/*
 * Action task that steers a fish toward the boilie found from the shared target and lets it eat
 * while it is inside the boilie's attract collider. OnStart increments the boilie's fishCounter
 * and OnEnd decrements it while a boilie is still held. Each update refreshes the trigger flag and
 * turns the fish back toward its origin when it meets terrain. Otherwise it aims again at a point
 * 1 m above the boilie every 1 to 2 seconds. The task returns Failure once the target is gone.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks.Movement;

public class FishCheckDirectionBoilie : BehaviorDesigner.Runtime.Tasks.Action
{
    float nextDirectionChange;
    Fish fish;
    public SharedGameObject target;
    Vector3 selectedPoint;
    [HideInInspector]
    public Transform transform;
    Boilie boilie;

    public override void OnStart()
    {
        transform = GetComponent<Transform>();
        base.OnStart();
        fish = transform.GetComponent<Fish>();

        // Zero lets the first eligible update aim at the boilie at once.
        nextDirectionChange = 0;

        // The boilie is looked up from the target's parents, so the target may be a child object
        // of the boilie.
        boilie = target.Value.GetComponentInParent<Boilie>();
        boilie.fishCounter += 1;
    }

    public override void OnEnd()
    {
        if(boilie) {
            boilie.fishCounter -= 1;
        }
        boilie = null;
        base.OnEnd();
    }

    public override TaskStatus OnUpdate()
    {
        if(Time.timeScale == 0) {
            return TaskStatus.Running; //preventing task from finishing by returning running
        }

        if(Fish.disableLogic2) {
            return TaskStatus.Running;
        }

        //check if fish is near boilie then eat else go to boilie
        IsInTrigger();

        if(fish.IsUnderGround() || (!fish.isFighting && fish.TerrainCollision())) {
            if(fish.debugLog) {
                Debug.Log("dir change");
            }
            fish.targetDirection = (fish.Origin - transform.position).normalized;
            nextDirectionChange = Time.time + UnityEngine.Random.Range(1f, 2f);

        } else if ((Time.time > nextDirectionChange) && !fish.isSeeingBait) { //do not change direction when fish is chasing a bait
            SelectBoilieDirection();
            nextDirectionChange = Time.time + UnityEngine.Random.Range(1f, 2f);
            fish.UpdateTargetSpeed(-1f);
        }

        if(fish.isInBoilieTrigger) {
            // Eats 0.09 per second scaled by frame time, so at 60 fps each frame takes about
            // 0.0015.
            boilie.Eat(0.09f * Time.deltaTime);
        }

        if(target.Value == null) {
            boilie = null;
			return TaskStatus.Failure;
		}

        return TaskStatus.Running;
    }

    public void IsInTrigger() {
        if(boilie == null) { //possibly redundant node or smth
            fish.isInBoilieTrigger = false;
            return;
        }
        
        // Tests the collider's axis-aligned bounds, which can be larger than the collider shape
        // itself.
        fish.isInBoilieTrigger = boilie.attractCollider.bounds.Contains(fish.transform.position);
    }

    void SelectBoilieDirection()
    {
        if(target.Value == null) {
            Debug.Log("no target");
            return;
        }

        // The fish is aimed only when the boilie has an attract collider; otherwise it keeps its
        // current direction.
        if(boilie.attractCollider) {
            //boilie position + 1m up
            selectedPoint = boilie.transform.position + new Vector3(0, 1, 0);
            //seek
            var desiredVelocity = (selectedPoint - fish.transform.position).normalized;

            if(fish.debugLog) {
                Debug.Log($"change dir from {fish.targetDirection} to {desiredVelocity} p: {selectedPoint} f: {fish.transform.position}");
            }

            fish.targetDirection = desiredVelocity;
        } else {
            Debug.Log("no collider in boilie obj");
        }
    }
}
