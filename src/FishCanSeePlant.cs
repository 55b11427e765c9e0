/*
 * Variant of the sight check for water plants: it accepts only submerged plants that no other fish
 * occupies and that this fish likes.
 */
using UnityEngine;

class FishCanSeePlant : FishCanSeeObject
{
    public override bool TestObject(GameObject go)
    {
        if(go == null) {
            return false;
        }
        
        if(go.transform.position.y > 0) {
    		return false;
    	}

        if(Fish.disableLogic2) {
            return false;
        }

        var waterPlant = go.GetComponent<WaterPlant>();
        var occupyingFish = waterPlant.occupyingFish;
        // A plant occupied by this same fish still passes, so a fish can keep its own plant.
        if(occupyingFish != null && occupyingFish != fish) {//fix too much fish
            return false;
        }
        
        if(fish.debugLog) {
            Debug.Log($"test plant {fish.LikesPlant(go)} {go.gameObject.name}");
        }

        return fish.LikesPlant(go);
    }

    /// <summary>
    /// Returning false makes the inherited OnUpdate return Failure before any sight query runs.
    /// </summary>
    public override bool AllowSearch() {
        return false;
    }
}
