/*
 * Lets a fish notice a boilie only when the object exists, sits at or below height zero and the
 * static Fish.disableLogic2 flag is off; the fish's own preference then decides, and searching is
 * always allowed.
 */
using UnityEngine;
using BitStrap;

class FishCanSeeBoilie : FishCanSeeObject
{
    public override bool TestObject(GameObject go)
    {
        if (go == null)
        {
            return false;
        }
        if (go.transform.position.y > 0)
        {
            return false;
        }
        if (Fish.disableLogic2)
        {
            return false;
        }
        return fish.LikesBoilie(go);
    }
    public override bool AllowSearch()
    {
        return true;
    }
}
