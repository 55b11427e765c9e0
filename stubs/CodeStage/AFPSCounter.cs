// Stand-in for Advanced FPS Counter's CodeStage.AdvancedFPSCounter.AFPSCounter: a component that shows nothing headless.
namespace CodeStage.AdvancedFPSCounter
{
    public class AFPSCounter : UnityEngine.MonoBehaviour
    {
        public bool counterEnabled = true;

        public void TurnOffCounter() { counterEnabled = false; }
    }
}
