/*
 * Empty marker component; SelectionBase makes scene-view clicks pick this object rather than its
 * children.
 */
using UnityEngine;

[SelectionBase]
public class TheBase : MonoBehaviour
{
}
