// Stand-in for MegaFiers' MegaBend modifier: a component the rod spawns from a prefab; it bends nothing headless.
using UnityEngine;

public class MegaBend : MonoBehaviour
{
}
