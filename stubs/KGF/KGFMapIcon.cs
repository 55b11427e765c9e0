// Stand-in for KGF's map system pieces (KGFMapSystem, KGFMapIcon, KGFDataMapIcon): the minimap target and icon colour/scale as holders; nothing is drawn.
using UnityEngine;

public class KGFDataMapIcon
{
    public float itsIconScale = 1f;
    public Color itsColor = Color.white;
}

public class KGFMapIcon : MonoBehaviour
{
    public KGFDataMapIcon itsDataMapIcon = new KGFDataMapIcon();

    public void SetColor(Color color)
    {
        itsDataMapIcon.itsColor = color;
    }

    public Color GetColor()
    {
        return itsDataMapIcon.itsColor;
    }
}

public class KGFMapSystem : MonoBehaviour
{
    GameObject target;

    public void SetTarget(GameObject target)
    {
        this.target = target;
    }
}
