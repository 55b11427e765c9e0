/*
 * Destroys its own GameObject immediately on Awake, so it never persists.
 */
using UnityEngine;

// Viveport
public class ViveportManager : MonoBehaviour
{
    private void Awake()
    {
        DestroyImmediate(gameObject);
    }
}
