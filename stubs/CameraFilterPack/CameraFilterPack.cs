// Stand-in for Camera Filter Pack effects: camera filter components whose settings are held as values (nothing is drawn).
using UnityEngine;

public class CameraFilterPack_Vision_AuraDistortion : MonoBehaviour
{
    public float Twist;
}

public class CameraFilterPack_3D_Anomaly : MonoBehaviour
{
    public float Intensity;
}

public class CameraFilterPack_Color_Contrast : MonoBehaviour
{
    public float Contrast = 1.0f;
}

public class CameraFilterPack_Distortion_Water_Drop : MonoBehaviour
{
}

public class CameraFilterPack_Colors_Brightness : MonoBehaviour { public float _Brightness = 1f; }
