// Stand-in for Unity's UnityEngine.UI Shadow and Outline text effects: components only; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Shadow : UIBehaviour
    {
    }

    public class Outline : Shadow
    {
    }
}
