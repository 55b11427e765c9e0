using System;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks.Movement;

/// <summary>
/// Wander task that never finishes; it only changes fish.targetDirection when its timer runs out.
/// </summary>
public class FishCheckDirection : BehaviorDesigner.Runtime.Tasks.Action
{
    float nextTerrainCheck = -1;
    float terrainCheckFrequency = 2;
    Fish fish;
    float nextDirectionChangeTimer;
    string onWrongTerrain;
    float distanceToSpawnpoint;
    [HideInInspector]
    public Transform transform;
    public override void OnStart()
    {
        transform = GetComponent<Transform>();
        base.OnStart();
        fish = transform.GetComponent<Fish>();
        fish.SelectRandDirection();

        // First change comes 7 to 10 seconds after start, after the random direction set here.
        nextDirectionChangeTimer = Time.time + UnityEngine.Random.Range(7f, 10f);
    }

    public override TaskStatus OnUpdate()
    {
        if(Time.timeScale == 0) {
            return TaskStatus.Running;
        }

        if(fish.isBaitUpdate) {
            return TaskStatus.Running;
        }

        if(fish.isBoatUpdate) {
            return TaskStatus.Running;
        }

        if(Fish.disableLogic2) {
            return TaskStatus.Running;
        }
        
		if (Time.time < nextDirectionChangeTimer) {
			return TaskStatus.Running;
		}
        
        // Past maxFishAwayDistance from Origin the fish turns back, and the shallow water check is
        // skipped for that turn.
        if(fish.fishSpawner) {
            distanceToSpawnpoint = (transform.position - fish.Origin).magnitude;
            if(distanceToSpawnpoint > fish.fishSpawner.maxFishAwayDistance) {
                fish.targetDirection = (fish.Origin - transform.position).normalized;
                nextDirectionChangeTimer = Time.time + UnityEngine.Random.Range(7f, 10f);
                return TaskStatus.Running;
            }
        }

        // A downward 1.5 m ray from the surface point at y 0 hitting Terrain or Default means
        // shallow water.
        if((Fish.useAvoidance && fish.useCollisionRaycasts) && Physics.Raycast(new Vector3(transform.position.x, 0, transform.position.z), -Vector3.up, 1.5f, LayerMask.GetMask(new string[] { "Terrain", "Default" }))
        || fish.IsUnderGround()
        || (!fish.isFighting && fish.TerrainCollision())) {

            if(fish.debugLog) {
                Debug.Log("too shallow water");
            }
            fish.targetDirection = (fish.Origin - transform.position).normalized;
            nextDirectionChangeTimer = Time.time + UnityEngine.Random.Range(7f, 10f); //increased timer drastically since when coming back from shallow waters the next raycast going back over land needs to be avoided for a little bit

        } else if(!fish.isSeeingBait) { //do not change direction when fish is chasing a bait
            // While jumping, only the timer is pushed back, and only when the jump target is below
            // the surface; the direction is kept.
            if(fish.isJumping) {
				if(fish.jumpTarget.y < 0) {
					nextDirectionChangeTimer = Time.time + UnityEngine.Random.Range(5f, 8f); //increased timer ONLY after a jump. fixes the fish jumping into a direction shortly after jumping due to the timer being up

				}

			} else {
                fish.SelectRandDirection();
				nextDirectionChangeTimer = Time.time + UnityEngine.Random.Range(3f, 5f);
			}
        }

        return TaskStatus.Running;
    }
}
