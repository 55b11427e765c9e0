/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class FisheryEditor_SceneChecker : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
