// Stand-in for Amplify Motion (motion blur) and Amplify Occlusion (AO): effect components holding their settings; nothing is rendered.
using UnityEngine;

public class AmplifyMotionEffect : MonoBehaviour
{
    public static AmplifyMotionEffect Instance;

    public float CameraMotionMult = 1.0f;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Unregister(GameObject gameObj)
    {
    }
}

public class AmplifyMotionCamera : MonoBehaviour
{
}

public class AmplifyMotionObjectBase : MonoBehaviour
{
}

public class AmplifyOcclusionEffect : MonoBehaviour
{
}
