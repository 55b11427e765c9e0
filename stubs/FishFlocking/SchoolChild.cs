// Stand-in for the fish-school asset's SchoolChild (with the game's kept-fish record): one fish of a school; it does not swim headless.
using UnityEngine;

public class SchoolChild : MonoBehaviour
{
    public Transform _cacheTransform;
    public float _targetSpeed;
    public dynamic FishKept;

    void Awake()
    {
        _cacheTransform = transform;
    }
}
