// Stand-in for Unity's Post-processing Stack v1 (UnityEngine.PostProcessing): the behaviour, its profile and the antialiasing settings are holders.
using System;

namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        // A blank profile so that settings can be read and written before one is assigned.
        public PostProcessingProfile profile = new PostProcessingProfile();
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public AntialiasingModel antialiasing = new AntialiasingModel();
    }

    [Serializable]
    public class AntialiasingModel
    {
        public Settings settings { get; set; } = new Settings { taaSettings = new TaaSettings { stationaryBlending = 0.95f, motionBlending = 0.85f } };

        public struct TaaSettings
        {
            public float stationaryBlending;
            public float motionBlending;
        }

        public struct Settings
        {
            public TaaSettings taaSettings;
        }
    }
}
