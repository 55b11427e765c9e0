// Stand-in for Unity's UnityEngine.TextMesh and Font: 3D text and font handles hold their values; nothing is drawn.
namespace UnityEngine
{
    public class Font : Object
    {
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
