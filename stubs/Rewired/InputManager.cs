// Stand-in for Rewired's InputManager component: the scene object that hosts Rewired; the static ReInput does the work.
namespace Rewired
{
    public class InputManager : UnityEngine.MonoBehaviour
    {
    }
}
