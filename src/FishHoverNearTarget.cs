using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

class FishHoverNearTarget : FishMove
{
    Vector3 destination;
    float distanceToTarget = 0.5f;
    [HideInInspector]
    public Transform transform;

    float hoverTime = 20f;
    float timer = -1f;

    float maxDistanceDelta = 0.03f;

    public override void OnStart()
    {
        transform = GetComponent<Transform>();
        
        base.OnStart();

        timer = Time.time + hoverTime;
    }

    public override TaskStatus OnUpdate()
    {
        
        // While the game is paused, the task keeps running without moving the fish.
        if(Time.timeScale == 0)
        {
            return TaskStatus.Running;
        }

        var target = Target();

        var y = target.y;
        // Keeps the fish's body in the water: a target above minus half the fish's height is
        // lowered by that half height, and one within half a height of the terrain is raised by
        // it.
        if(target.y > -fish.fishHalfHeight)
        {
            y -= fish.fishHalfHeight;
        }
        else
        if(target.y < fish.terrainLevel.y + fish.fishHalfHeight)
        {
            y += fish.fishHalfHeight;
        }


        // Moves at most 0.03 units per update, so the approach speed follows the frame rate.
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.x, y, target.z), maxDistanceDelta);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(fish.pullDirection), turnRate.Value);
        
        
        // After its hoverTime the fish takes the bait only if it still holds it: meanwhile the
        // ticket logic may have taken it back (the cast reset or reeled in, a closer fish).
        if(timer < Time.time)
        {
            return fish.storedBait ? TaskStatus.Success : TaskStatus.Failure;
        }

        return TaskStatus.Running;
    }


}
