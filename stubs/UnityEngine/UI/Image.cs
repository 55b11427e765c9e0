// Stand-in for Unity's UnityEngine.UI.Image: a sprite holder; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }
}
