using UnityEngine;

// Camera of an aquarium (desktop or VR) that can follow one fish of the school.
public interface IAquariumCamera
{
    GameObject gameObject { get; }

    void AttachToFish(SchoolChild fish);

    void DetachFromFish();
}
