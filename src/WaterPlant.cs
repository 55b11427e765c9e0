using UnityEngine;

// Plant a fish can hide at; one fish at a time claims it.
public class WaterPlant : MonoBehaviour
{
    [HideInInspector]
    public Fish occupyingFish = null;
}
