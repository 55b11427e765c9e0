/*
 * Behavior Designer conditional task that decides whether a fish notices a target object, running
 * the costly sight query only when a random timer runs out. OnStart caches the transform and the
 * Fish component and sets a 120 degree field of view. OnUpdate returns Failure while the game is
 * paused, when searching is disallowed or when Fish.disableLogic2 is set. With no target bound, it
 * scans the object layer mask every 10.5 to 20.5 seconds. Once the bound target equals the last
 * found object, it rechecks only that object every 3.5 to 4 seconds and reports Success in
 * between. TestObject, which subclasses override, filters each candidate.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks.Movement;

class FishCanSeeObject : CanSeeObject
{
    public bool updateLogic = true;
    protected Fish fish;
    /// <summary>
    /// Last object accepted by TestObject; OnUpdate compares targetObject against it to choose the
    /// recheck branch, and any non-null value ends in Success.
    /// </summary>
    GameObject foundTarget;
    public bool simpleTest;
    public float checkObjectTimer;
    [HideInInspector]
    public Transform transform;
    public override void OnStart()
    {
        transform = GetComponent<Transform>();
        base.OnStart();
        fish = transform.GetComponent<Fish>();
        fieldOfViewAngle.Value = 120;
        // The first wide scan comes 10.5 to 20.5 seconds after start, and each later scan reloads
        // the timer from the same range.
        checkObjectTimer = UnityEngine.Random.Range(10.5f, 20.5f);
    }

    public override TaskStatus OnUpdate()
    {
        if(Time.timeScale == 0) {
            return TaskStatus.Failure;
        }

        if(!fish.allowSearch) {
            return TaskStatus.Failure;
        }

        if(!AllowSearch()) {
            return TaskStatus.Failure;
        }

        if(Fish.disableLogic2) {
            return TaskStatus.Failure;
        }

        if(targetObject.Value == null) {
  			
  			// Frames between scans return Failure; with a 12 s timer at 60 fps that is about 720
  			// failing frames before the next scan.
  			checkObjectTimer -= Time.deltaTime;
  			if(checkObjectTimer <= 0) {
                checkObjectTimer = UnityEngine.Random.Range(10.5f, 20.5f);
            }
            else {
                return TaskStatus.Failure;
            }

            // This overload searches by layer mask instead of a specific object.
            GameObject _foundTarget = MovementUtility.WithinSight(transform, offset.Value, fieldOfViewAngle.Value, viewDistance.Value, objectLayerMask, targetOffset.Value, ignoreLayerMask);

            if(TestObject(_foundTarget)) {
                returnedObject.Value = _foundTarget;
                foundTarget = _foundTarget;
            }
            else {
                returnedObject.Value = null;
                foundTarget = null;
            }
        } 
        else if(targetObject.Value == foundTarget) {
            
        	// Stored bait combined with the player's junk flag drops the target and the bait
        	// together and fails.
        	if(fish.storedBait && fish.fishingPlayer.junk) {
                returnedObject.Value = null;
                foundTarget = null;
                fish.storedBait = null;
                return TaskStatus.Failure;
        	}
  			
  			// The clamp caps the wait when switching from the wide-scan branch, so a timer left at
  			// 15 s becomes 4 s and the first recheck comes within 4 s.
  			if(checkObjectTimer > 4) {
                checkObjectTimer = 4;
            }
            checkObjectTimer -= Time.deltaTime;

  			if(checkObjectTimer <= 0) {
                checkObjectTimer = UnityEngine.Random.Range(3.5f, 4f);
            } else {
                return TaskStatus.Success;
            }

            // This overload tests only targetObject.Value instead of the layer mask.
            GameObject _foundTarget = MovementUtility.WithinSight(transform, offset.Value, fieldOfViewAngle.Value, viewDistance.Value, targetObject.Value, targetOffset.Value, ignoreLayerMask);
            if(TestObject(_foundTarget)) {
                returnedObject.Value = _foundTarget;
                foundTarget = _foundTarget;
            } else {
                welteriaFishPanel.AddFishText(fish, "FishCanSeeObject targetObject[MovementUtility.WithinSight]", fish.logColor, false);
                returnedObject.Value = null;
                foundTarget = null;
            }

            // Success also holds when the sight test fails but the fish still has bait stored.
            if(returnedObject.Value != null || fish.storedBait != null) {
                return TaskStatus.Success;
            }
        }

        // Reached after a fresh wide scan, or when targetObject is set but differs from
        // foundTarget, in which case the last accepted object still counts.
        if(foundTarget) {
            Debug.LogWarning($"<color=red>WELTERIA foundTarget {fish.welteriaFishId} [{fish.name}]</color>");
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }

    /// <summary>
    /// Returns false without a fishing player or when that player already holds a fish. Returns
    /// true if any rod stand place is occupied. Otherwise it follows whether the current hands'
    /// bait is on the water, and returns true when there are no hands.
    /// </summary>
    public virtual bool AllowSearch() {

        if(fish.fishingPlayer == null) {
            return false;
        }
		
  	    if(fish.fishingPlayer.fish) {
            return false;
        }

        if(FishingHands.rodStand && FishingHands.rodStand.rodPlacesOccupied > 0) {
            return true;
        }

        if(fish.fishingPlayer.currentHands) {
            return fish.fishingPlayer.currentHands.bait.isOnWater;
        }
        
        return true;
    }

    /// <summary>
    /// Rejects objects above the water line: normally anything above y 0.3; on ice levels anything
    /// above the negated hole depth minus 0.3, so a depth of 2 gives a limit of -2.3. Any object
    /// left is accepted when simpleTest is set; otherwise Fish.LikesBait decides.
    /// </summary>
    public virtual bool TestObject(GameObject go) {
        if(go == null) {
            return false;
        }

        if(go) {
	  		if(!GameController.Instance.iceLevel) {
	    		if(go.transform.position.y > 0.3f) {
	    			return false;
	    		}
	    	}
		  
		  	if(GameController.Instance.iceLevel) {
	    		if(go.transform.position.y > -(fish.fishingPlayer.drillingController.currentHole.Data.Depth + 0.3f)) {
	    			return false;
	    		}
	    	}
		}

        if(simpleTest) { return true; }

        return fish.LikesBait(go);
    }

    private void DrawLineOfSight(Transform transform, Vector3 positionOffset, float fieldOfViewAngle, float viewDistance, bool usePhysics2D, Color color)
    {
        
    }
}
