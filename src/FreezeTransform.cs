using UnityEngine;

/// <summary>
/// Keeps its object's world rotation, and its world position unless dontUpdatePosition is set, as
/// they were at start, whatever its parent does (e.g. the grip on a turning reel handle).
/// </summary>
public class FreezeTransform : MonoBehaviour
{
    public bool dontUpdatePosition = false;

    private Vector3 startPosition;
    private Quaternion startRotation;

    void Start()
    {
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    void LateUpdate()
    {
        transform.rotation = startRotation;
        if (!dontUpdatePosition)
            transform.position = startPosition;
    }
}
