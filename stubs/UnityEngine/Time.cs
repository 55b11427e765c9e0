// Stand-in for Unity's UnityEngine.Time: a frame clock on a fixed 1/60 s step, driven by EngineHost.Frame.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 60f;
        internal const float MaximumDeltaTime = 1f / 3f;

        private static float s_timeScale = 1f;
        private static float s_fixedDeltaTime = 0.02f;
        internal static double s_time;
        internal static double s_unscaledTime;
        internal static double s_fixedTime;
        internal static int s_frameCount;
        internal static bool s_inFixedStep;

        public static float time
        {
            get { return (float)(s_inFixedStep ? s_fixedTime : s_time); }
        }

        public static float deltaTime
        {
            // Every frame lasts 1/60 s here, scaled by timeScale; Unity measures the real frame
            // time and caps it by maximumDeltaTime.
            get { return s_inFixedStep ? s_fixedDeltaTime : Step * s_timeScale; }
        }

        public static float unscaledTime
        {
            get { return (float)s_unscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return Step; }
        }

        public static float fixedDeltaTime
        {
            get { return s_fixedDeltaTime; }
            set { s_fixedDeltaTime = Math.Max(0.0001f, value); }
        }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(0f, value); }
        }

        public static int frameCount
        {
            get { return s_frameCount; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)s_unscaledTime; }
        }

        internal static void Advance()
        {
            s_frameCount++;
            s_unscaledTime += (double)Step;
            s_time += (double)Step * s_timeScale;
        }

        internal static void Reset()
        {
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
            s_time = 0.0;
            s_unscaledTime = 0.0;
            s_fixedTime = 0.0;
            s_frameCount = 0;
            s_inFixedStep = false;
        }
    }
}
