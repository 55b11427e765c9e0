// Stand-in for Unity's UnityEngine.AudioListener: the global pause and volume are held; no sound is played headless.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }
}
