// Stand-in for Unity's UnityEngine.QualitySettings (with ShadowQuality, ShadowResolution): values held and read back.
namespace UnityEngine
{
    public enum ShadowQuality
    {
        Disable = 0,
        HardOnly = 1,
        All = 2
    }

    public enum ShadowResolution
    {
        Low = 0,
        Medium = 1,
        High = 2,
        VeryHigh = 3
    }

    public static class QualitySettings
    {
        private static int s_level = 3;

        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.High;
        public static float shadowDistance { get; set; } = 150f;
        public static int shadowCascades { get; set; } = 4;
        public static float shadowCascade2Split { get; set; } = 1f / 3f;
        public static Vector3 shadowCascade4Split { get; set; } = new Vector3(0.06666667f, 0.2f, 0.46666667f);
        public static int masterTextureLimit { get; set; }
        public static float lodBias { get; set; } = 2f;
        public static int vSyncCount { get; set; } = 1;

        public static int GetQualityLevel() { return s_level; }
        /// <summary>
        /// Stores the index only, unlike Unity, which also applies that level's settings.
        /// </summary>
        public static void SetQualityLevel(int index) { s_level = index; }
    }
}
