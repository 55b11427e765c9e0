/*
 * After a tile is resized by hand, gives every other tile in the view the same width and height,
 * then makes the view resize its layout.
 */
using UIWidgets;
using UnityEngine;

[RequireComponent(typeof(EquipmentTileViewComponent))]
[RequireComponent(typeof(Resizable))]
public class EquipmentTileViewResizeHelper : MonoBehaviour
{
    [SerializeField]
    private EquipmentTileView Tiles;

    private void Start()
    {
        GetComponent<Resizable>().OnEndResize.AddListener(OnResize);
    }

    private void OnResize(Resizable item)
    {
        Vector2 size = (item.transform as RectTransform).rect.size;

        Tiles.ForEachComponent(x =>
        {
            // Skips the tile that was resized, since it already has the new size.
            if (x.gameObject == item.gameObject)
            {
                return;
            }

            RectTransform rt = x.transform as RectTransform;
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        });

        Tiles.Resize();
    }
}
