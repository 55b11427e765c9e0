// Stand-in for Unity's UnityEngine.AudioListener: the global pause is held; no sound is played headless.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
}
